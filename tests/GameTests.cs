/*
 * Drives the game's scripts through the Game harness and the engine stub, asserting on health,
 * cameras, input, HUD text and spawned objects after stepped frames. Each test begins with Load,
 * which releases input, restores 0.1 s frames, points persistent data at a fresh temporary folder
 * and rebuilds the scene with three players unless names are given. Frame holds exactly its names
 * for one Engine.Frame, so an empty Frame between two presses releases the first. All of this
 * state is static, which is why parallel test runs are turned off.
 */
using System;
using System.IO;
using System.Linq;
using Mirror;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    static void Load(params string[] names)
    {
        Input.Hold();
        Input.axes.Clear();
        // Time.time and Application.isMobilePlatform are not reset, so each test runs on from the
        // time earlier tests reached, and MobileShaderSwitch ends by setting the flag back to
        // false.
        Time.deltaTime = 0.1f;
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        Game.Load(names.Length > 0 ? names : new[] { "Alice", "Bob", "Carol" });
    }

    static void Frame(params string[] held)
    {
        Input.Hold(held);
        Engine.Frame();
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Frame();
        }
    }

    static T Get<T>(int player) => Game.players[player].GetComponent<T>();

    static float Health(int player) => Get<Infection>(player).Infected;

    static void Browser(string json) => File.WriteAllText(Path.Combine(Application.persistentDataPath, "browser.json"), json);

    [Fact]
    public void PistolTakesFourFromAPlayerInViewEveryTenthSecond()
    {
        Load();
        var flash = Get<weapon_pistol>(0).muzzleFlash;
        // With 0.05 s frames the three presses come 0.1 s apart; the test expects the first and
        // third to take 4 each and the second to do nothing.
        Time.deltaTime = 0.05f;
        Frame("Fire1");
        Assert.Equal(96, Health(1));
        Assert.True(flash.activeSelf);
        Frame();
        Frame("Fire1");
        Assert.Equal(96, Health(1));
        Assert.False(flash.activeSelf);
        Frame();
        Frame("Fire1");
        Assert.Equal(92, Health(1));
        // Once player 1 is no longer tagged Player, a press is expected to leave him at 92.
        Game.players[1].tag = "Untagged";
        Frames(3);
        Frame("Fire1");
        Assert.Equal(92, Health(1));
    }

    [Fact]
    public void Fire2Zooms()
    {
        Load();
        var camera = Get<weapon_pistol>(0).myCamera.GetComponent<Camera>();
        Frame("Fire2");
        Assert.Equal(20, camera.fieldOfView);
        Frame();
        Assert.Equal(90, camera.fieldOfView);
        // Written after Load, yet the next frame is expected to show 120, so the file is expected
        // to be read again after loading.
        Browser("{\"bdQuake\":true}");
        Frame();
        Assert.Equal(120, camera.fieldOfView);
    }

    [Fact]
    public void ETakesFiveWithinThreeMetres()
    {
        Load();
        Frame("E");
        Assert.Equal(95, Health(1));
        // A 31° yaw gives forward (sin 31°, 0, cos 31°) ≈ (0.515, 0, 0.857), along the line to
        // player 2 at (3,0,5), about 5.83 m away: E is expected to leave that player at 100 while
        // Fire1 still takes 4.
        Get<Infect>(0).myCamera.rotation = Quaternion.AngleAxis(31, Vector3.up);
        Frame();
        Frame("E");
        Assert.Equal(100, Health(2));
        Frame("Fire1");
        Assert.Equal(96, Health(2));
    }

    [Fact]
    public void BelowOneHealthTheControllerStops()
    {
        Load();
        var infection = Get<Infection>(0);
        var c = infection.player;
        var eye = infection.mainCamera.transform;
        // A 90° yaw makes forward.x 1; the expected state keeps that 1 at both health values,
        // while speeds and inventory drop to 0 and False below 1.
        eye.rotation = Quaternion.AngleAxis(90, Vector3.up);
        Frame();
        foreach (var (health, state) in new[] { (0.5f, "0 0 0 0 False 1"), (1, "8 7 100 100 True 1") })
        {
            infection.CmdSetBool(health);
            Frame();
            Assert.Equal(state, $"{c.jumpSpeed} {c.moveSpeed} {c.xMouseSensitivity} {c.yMouseSensitivity} {infection.inventory.activeSelf} {eye.forward.x:F0}");
        }
    }

    [Fact]
    public void DeathGibsOnce()
    {
        Load();
        var infection = Get<Infection>(0);
        Frame();
        // Two frames at 0 are expected to spawn a single gibs(Clone); only after health goes back
        // up does a second death spawn another.
        infection.Infected = 0;
        Frame();
        Frame();
        Assert.Equal("gibs(Clone)", NetworkServer.spawned.Single().name);
        infection.Infected = 100;
        Frame();
        infection.Infected = 0;
        Frame();
        Assert.Equal(2, NetworkServer.spawned.Count);
    }

    [Fact]
    public void AllRespawnASecondAfterOneIsLeft()
    {
        Load("Alice", "Bob");
        Frame();
        Get<Infection>(0).Infected = 0;
        Get<Infection>(1).Infected = 50;
        // Ten 0.1 s frames leave the dead player at 0, and the eleventh, with one player left
        // standing, is expected to restore both to 100; with three players and only one down,
        // nothing is restored after 12 frames.
        Frames(10);
        Assert.Equal(0, Health(0));
        Frame();
        Assert.Equal(new[] { 100f, 100f }, new[] { Health(0), Health(1) });

        Load();
        Frame();
        Get<Infection>(0).Infected = 0;
        Frames(12);
        Assert.Equal(0, Health(0));
    }

    [Fact]
    public void HudShowsLocalHealth()
    {
        Load();
        Get<GetPlayerName>(1).enabled = false;
        Frame();
        NetworkClient.localPlayer = Get<NetworkIdentity>(1);
        Frame("Fire1");
        NetworkClient.localPlayer = Get<NetworkIdentity>(0);
        Frame();
        Assert.EndsWith(">96", Game.health.text);
        Assert.False(Get<DisplayHealth>(1).playerName.activeSelf);
    }

    [Fact]
    public void LookAtNamesAPlayerInView()
    {
        Load();
        Frame();
        // The first frame is expected to name player 1, who stands 2 m straight ahead of player 0.
        Assert.Equal("Player: Bob", Game.lookAt.text);
        Game.players[1].tag = "Untagged";
        Frame();
        Assert.Equal("", Game.lookAt.text);
    }

    [Fact]
    public void NameFollowsUsername()
    {
        Load();
        var name = Get<ScreenName>(0);
        Frame();
        Assert.Equal("Alice", name.Name);
        Username.Name = "Zoe";
        Frames(10);
        Assert.Equal("Zoe", name.Name);
    }

    [Fact]
    public void TabShowsEveryName()
    {
        Load();
        Frame("Tab");
        Assert.True(Game.scoreboard.activeSelf);
        Assert.Equal("\nAlice\nBob\nCarol", Game.scoreboard.GetComponent<TMP_Text>().text);
        Frame();
        Assert.False(Game.scoreboard.activeSelf);
    }

    [Fact]
    public void TSprays()
    {
        Load();
        Get<Spray>(0).camera.position = new Vector3(1, 2, 3);
        Frame("T");
        Assert.Equal(new Vector3(1, 2, 3), NetworkServer.spawned.Single().transform.position);
    }

    [Fact]
    public void F11TogglesFullscreen()
    {
        Load();
        Frame("F11");
        Assert.True(Screen.fullScreen);
        Frame();
        Frame("F11");
        Assert.False(Screen.fullScreen);
    }

    [Fact]
    public void QuakeModeWidensTheView()
    {
        foreach (var (json, fieldOfView) in new[] { (null, 90), ("{\"bdQuake\":true}", 120) })
        {
            Load();
            var camera = Get<weapon_pistol>(1).myCamera.GetComponent<Camera>();
            if (json != null)
            {
                Browser(json);
            }
            Frame();
            Assert.Equal(fieldOfView, camera.fieldOfView);
        }
    }

    [Fact]
    public void ModelsAndAnimation()
    {
        Load();
        Frame();
        foreach (var (models, local) in new[] { (Get<AnimationForPlayer>(0), true), (Get<AnimationForPlayer>(1), false) })
        {
            Assert.Equal(new[] { !local, local, !local }, new[] { models.guy.enabled, models.viewmodels[0].enabled, models.worldmodels[0].enabled });
        }
        var animator = Get<AnimationForPlayer>(0).guysAnimator;
        Assert.Equal("idle", animator.state);
        Frame("W");
        Assert.Equal("walking", animator.state);
        Frame("H");
        Assert.Equal("death", animator.state);
        Get<Infection>(0).Infected = 0;
        Frame();
        Assert.Equal("death", animator.state);
    }

    [Fact]
    public void DragTurnsFreelook()
    {
        Load();
        var freelook = Get<Infection>(0).freelookCamera.transform;
        Input.mousePosition = new Vector3(960, 540, 0);
        Frame("Mouse0");
        // Moving 192 px, a tenth of the stub's 1920 px screen width, is expected to turn freelook
        // to forward.x ≈ 0.309, the sine of 18°, while keeping it 10 m from player 0.
        Input.mousePosition = new Vector3(1152, 540, 0);
        Frame("Mouse0");
        Assert.Equal(0.309, freelook.forward.x, 3);
        Assert.Equal(10, (freelook.position - Game.players[0].transform.position).magnitude, 3);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Assert.True(Cursor.visible);
    }

    [Fact]
    public void OrbitTurnsAndLocksTheCursor()
    {
        Load();
        Get<CameraMovement>(0).enabled = false;
        Frame();
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.False(Cursor.visible);
        Input.axes["Mouse X"] = 1;
        Frame();
        // One unit of Mouse X is expected to turn the camera to forward.x 0.5, the sine of 30°.
        Assert.Equal(0.5, Get<weapon_pistol>(0).myCamera.forward.x, 3);
    }

    [Fact]
    public void RagdollCameraCircles()
    {
        Load();
        var target = Game.players[0].transform.position;
        var camera = Game.ragdoll.transform;
        var before = camera.position;
        Input.axes["Mouse X"] = 10;
        Frame();
        Assert.NotEqual(before, camera.position);
        Assert.Equal((before - target).magnitude, (camera.position - target).magnitude, 3);
    }

    [Fact]
    public void ListenerOnOnlyWithoutPlayers()
    {
        Load();
        var listener = Object.FindObjectOfType<AudioManager>().a;
        Frame();
        Assert.False(listener.enabled);
        Game.players.ToList().ForEach(player => player.SetActive(false));
        Frame();
        Assert.True(listener.enabled);
    }

    [Fact]
    public void OneEventSystem()
    {
        Load();
        var module = Object.FindObjectsOfType<StandaloneInputModule>().Single();
        Assert.True(module.forceModuleActive && module.GetComponent<EventSystem>());
        new GameObject("Checker").AddComponent<EventSystemChecker>();
        Assert.Single(Object.FindObjectsOfType<EventSystem>());
    }

    [Fact]
    public void ButtonMask()
    {
        Load();
        Frame();
        var mask = Game.button.GetComponent<AlphaButtonClickMask>();
        // 60 and 140 lie 40 px left and right of the button's centre at x 100, a quarter and three
        // quarters of the way across its 160 px width, over the texture's opaque left pixel and
        // its transparent right pixel.
        Assert.True(mask.IsRaycastLocationValid(new Vector2(60, 100), null));
        Assert.False(mask.IsRaycastLocationValid(new Vector2(140, 100), null));
        Load();
        Game.button.GetComponent<Image>().sprite.texture.isReadable = false;
        var log = new StringWriter();
        // Console output is captured from here on, so a message written through the stub's Debug
        // calls or through Console directly shows up in log.
        Console.SetOut(log);
        Frame();
        Assert.Contains("not readable", log.ToString());
    }

    [Fact]
    public void ResetReloads()
    {
        Load();
        Frame("Fire1", "T");
        Frame("ResetObject");
        Frame();
        // Build assigns a new Game.players, so Health reads the rebuilt players; a LoadScene
        // during the ResetObject frame is carried out by LoadPending at that frame's end.
        Assert.Equal(new[] { 100f, 100f, 100f }, new[] { Health(0), Health(1), Health(2) });
        Assert.DoesNotContain(GameObject.scene, g => g.name == "spray(Clone)");
    }

    [Fact]
    public void MobileShaderSwitch()
    {
        // true runs first so the flag is left false for later tests.
        foreach (bool mobile in new[] { true, false })
        {
            Application.isMobilePlatform = mobile;
            Load();
            // No frame runs, so the expected shaders must already be in place when Load returns.
            var shaders = Game.mesh.GetComponent<MeshRenderer>().sharedMaterials.Select(m => m.shader.name);
            Assert.Equal(new[] { mobile ? "Mobile/Diffuse" : "Standard", "Unlit" }, shaders);
        }
    }
}
