// The engine's part: builds the scene and the players as the editor would, runs a frame for each line
// of typed input and prints what a player sees.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Mirror;
using TMPro;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Game
{
    public static string[] names;
    public static GameObject[] players;
    public static GameObject scoreboard, button, ragdoll, spray, gibs;
    public static TMP_Text health, lookAt;
    static bool shown;

    public static void Main(string[] args)
    {
        Load(args);
        for (string line; (line = Console.ReadLine()) != null; )
        {
            Play(line);
            Print();
        }
    }

    public static void Load(params string[] playerNames)
    {
        names = playerNames;
        Username.Name = names[0];
        SceneManager.builders["Game"] = Build;
        SceneManager.LoadScene("Game");
        SceneManager.LoadPending();
    }

    static void Build()
    {
        NetworkServer.spawned.Clear();
        var listener = new GameObject("Main Camera").AddComponent<AudioListener>();
        new GameObject("AudioManager").AddComponent<AudioManager>().a = listener;
        new GameObject("EventSystemChecker").AddComponent<EventSystemChecker>();
        Object.FindObjectOfType<EventSystem>().gameObject.AddComponent<Clicker>();
        health = Text("Health", "myhp");
        lookAt = Text("LookAt", "pns");
        var hud = new GameObject("HUD");
        scoreboard = new GameObject("Scoreboard");
        scoreboard.AddComponent<TMP_Text>();
        scoreboard.AddComponent<Leaderboard>();
        scoreboard.SetActive(false);
        hud.AddComponent<tab>().scoreboard = scoreboard;

        var texture = new Texture2D(8, 8);
        for (int i = 0; i < texture.pixels.Length; i++)
        {
            texture.pixels[i] = new Color(1, 1, 1, i % 8 < 4 ? 1 : 0);
        }
        button = new GameObject("ResetButton");
        var image = button.AddComponent<Image>();
        image.sprite = new Sprite { texture = texture, rect = new Rect(0, 0, 8, 8) };
        image.rectTransform.position = new Vector3(100, 100, 0);
        image.rectTransform.sizeDelta = new Vector2(160, 40);
        button.AddComponent<AlphaButtonClickMask>();
        button.AddComponent<ForcedReset>();

        spray = new GameObject("spray");
        gibs = new GameObject("gibs");
        players = names.Select(Player).ToArray();
        NetworkClient.localPlayer = players[0].GetComponent<NetworkIdentity>();
        ragdoll = Part("RagdollCamera", new Vector3(0, 2, -5), Quaternion.identity);
        ragdoll.AddComponent<Camera>();
        ragdoll.AddComponent<RagdollCameraController>().target = players[0].transform;
    }

    static TMP_Text Text(string name, string tag)
    {
        return new GameObject(name) { tag = tag }.AddComponent<TMP_Text>();
    }

    static GameObject Part(string name, Vector3 position, Quaternion rotation)
    {
        var part = new GameObject(name);
        part.transform.position = position;
        part.transform.rotation = rotation;
        return part;
    }

    // The local player at the origin, the others in front of it facing it: the first within 3 m, the rest farther.
    static GameObject Player(string name, int i)
    {
        var at = i == 0 ? new Vector3() : i == 1 ? new Vector3(0, 0, 2) : new Vector3(3 * (i - 1) * (i % 2 == 0 ? 1 : -1), 0, 5);
        var facing = Quaternion.AngleAxis(i == 0 ? 0 : (float)(Math.Atan2(-at.x, -at.z) * 180 / Math.PI), Vector3.up);
        var camera = Part(name + " Camera", at, facing);
        camera.AddComponent<Camera>();
        camera.AddComponent<QuakeMode>();
        if (i == 0)
        {
            camera.AddComponent<Orbit>();
        }
        var freelook = Part(name + " Freelook", at + facing * new Vector3(0, 0, -10), facing);
        var inventory = new GameObject("Inventory");
        var flash = new GameObject("MuzzleFlash");
        flash.SetActive(false);
        var nameTag = Text("NameTag", "Untagged").gameObject;
        var body = new GameObject("Body").AddComponent<SkinnedMeshRenderer>();
        var worldModel = new GameObject("WorldModel").AddComponent<MeshRenderer>();

        var player = Part(name, at, facing);
        player.tag = "Player";
        player.AddComponent<Collider>();
        player.AddComponent<NetworkIdentity>();
        var infection = player.AddComponent<Infection>();
        infection.gibs = gibs;
        infection.mainCamera = camera;
        infection.freelookCamera = freelook;
        infection.player = player.AddComponent<CPMPlayer>();
        infection.inventory = inventory;
        infection.playermodel = worldModel;
        infection.name = player.AddComponent<ScreenName>();
        infection.name.Name = i == 0 ? null : name;
        var pistol = player.AddComponent<weapon_pistol>();
        pistol.myCamera = camera.transform;
        pistol.muzzleFlash = flash;
        var infect = player.AddComponent<Infect>();
        infect.myCamera = camera.transform;
        infect.mySelf = infection;
        var tag = player.AddComponent<Spray>();
        tag.spray = spray;
        tag.camera = camera.transform;
        player.AddComponent<DisplayHealth>().playerName = nameTag;
        var getName = player.AddComponent<GetPlayerName>();
        getName.myCamera = camera.transform;
        getName.playerName = nameTag;
        var animation = player.AddComponent<AnimationForPlayer>();
        animation.guy = body;
        animation.guyXtra = body.gameObject;
        animation.viewmodels = new[] { new GameObject("ViewModel").AddComponent<MeshRenderer>() };
        animation.worldmodels = new[] { worldModel };
        animation.guysAnimator = new GameObject("Animator").AddComponent<Animator>();
        animation.infection = infection;
        player.AddComponent<Fullscreen>();
        var cameraMovement = player.AddComponent<CameraMovement>();
        Serialize(cameraMovement, "cam", freelook.AddComponent<Camera>());
        Serialize(cameraMovement, "target", player.transform);
        player.AddComponent<Respawn>().infection = infection;
        return player;
    }

    // What the editor's serializer does for a [SerializeField] private field.
    public static void Serialize(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    // One line, one frame: what is held, or `@Name` first to play that player's client.
    public static void Play(string line)
    {
        var held = new List<string>();
        float wait = 0;
        Input.axes.Clear();
        foreach (string word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            string[] parts = word.Split('=', ',');
            float Number(int k) => float.Parse(parts[k], CultureInfo.InvariantCulture);
            if (word[0] == '@')
            {
                NetworkClient.localPlayer = players.First(p => p.name == word.Substring(1)).GetComponent<NetworkIdentity>();
            }
            else if (parts[0] == "MouseX" || parts[0] == "MouseY")
            {
                Input.axes["Mouse " + parts[0][5]] = Number(1);
            }
            else if (parts[0] == "mouse")
            {
                Input.mousePosition = new Vector3(Number(1), Number(2), 0);
            }
            else if (parts[0] == "click")
            {
                Clicker.click = new Vector2(Number(1), Number(2));
            }
            else if (parts[0] == "wait")
            {
                wait = Number(1);
            }
            else
            {
                held.Add(word);
            }
        }
        Input.Hold(held.ToArray());
        Engine.Frame();
        for (int frame = (int)Math.Round(wait / Time.deltaTime); frame > 1; frame--)
        {
            Input.Hold();
            Engine.Frame();
        }
        NetworkClient.localPlayer = players[0].GetComponent<NetworkIdentity>();
    }

    static void Print()
    {
        var me = players[0];
        var camera = me.GetComponent<weapon_pistol>().myCamera;
        var infection = me.GetComponent<Infection>();
        var controller = me.GetComponent<CPMPlayer>();
        Console.WriteLine($"t={Time.time:F1} HUD: {health.text} | look-at: {lookAt.text}");
        Console.WriteLine("players: " + string.Join(", ", players.Select(p => p.GetComponent<ScreenName>().Name + " " + p.GetComponent<Infection>().Infected)));
        Console.WriteLine($"camera: fov {camera.GetComponent<Camera>().fieldOfView} facing {camera.forward} | freelook at {infection.freelookCamera.transform.position} | ragdoll at {ragdoll.transform.position}");
        Console.WriteLine($"fullscreen {Screen.fullScreen}, cursor {Cursor.lockState}, visible {Cursor.visible} | animation {me.GetComponent<AnimationForPlayer>().guysAnimator.state}, "
            + $"muzzle flash {Shown(me.GetComponent<weapon_pistol>().muzzleFlash.activeSelf)}, inventory {Shown(infection.inventory.activeSelf)}, "
            + $"speeds {controller.moveSpeed}/{controller.jumpSpeed}/{controller.xMouseSensitivity}/{controller.yMouseSensitivity}");
        Console.WriteLine($"sprays {Spawned("spray")}, gibs {Spawned("gibs")} | last click: {Clicker.last}");
        if (scoreboard.activeSelf)
        {
            Console.WriteLine("scoreboard:" + scoreboard.GetComponent<TMP_Text>().text.Replace("\n", " "));
        }
        if (!shown)
        {
            shown = true;
            foreach (var p in players)
            {
                var models = p.GetComponent<AnimationForPlayer>();
                Console.WriteLine($"{p.name}: body {Shown(models.guy.enabled)}, view models {Shown(models.viewmodels[0].enabled)}, world models {Shown(models.worldmodels[0].enabled)}");
            }
            Console.WriteLine($"EventSystem: {Object.FindObjectOfType<EventSystem>() != null} | AudioListener on: "
                + string.Join(", ", Object.FindObjectsOfType<AudioListener>().Where(a => a.enabled).Select(a => a.gameObject.name).DefaultIfEmpty("none")));
        }
    }

    static string Shown(bool shown) => shown ? "shown" : "hidden";

    static int Spawned(string prefab) => NetworkServer.spawned.Count(o => o.name.StartsWith(prefab));
}

// The host's event system: asks the button's raycast filter and, where the click goes through, holds "ResetObject" for the frame.
public class Clicker : MonoBehaviour
{
    public static Vector2? click;
    public static string last = "none";

    void Update()
    {
        if (click is Vector2 point)
        {
            bool through = Game.button.GetComponent<ICanvasRaycastFilter>().IsRaycastLocationValid(point, null);
            last = through ? "went through" : "blocked";
            if (through)
            {
                Input.Hold(Input.held.Append("ResetObject").ToArray());
            }
            click = null;
        }
    }
}
