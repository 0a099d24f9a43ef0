// The engine's part: builds the scene as the editor would, runs a frame a typed line, prints what a player sees.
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
using UnityStandardAssets.Utility;

/// <summary>
/// Builds the scene in code and drives it from standard input: Main hands each line to Play, which
/// runs one or more engine frames, and Print then writes what player 0 sees. Build reassigns the
/// object fields on every load so that Print, Clicker and the tests reach the current objects.
/// </summary>
public class Game
{
    /// <summary>
    /// Same order as the names given to Load; index 0 is the local player, whom Print reports on
    /// and to whom Play returns control after every line.
    /// </summary>
    public static GameObject[] players;
    public static GameObject scoreboard, button, ragdoll, spray, gibs, mesh;
    public static TMP_Text health, lookAt;
    static bool shown;

    public static void Main(string[] args)
    {
        // --mobile may stand anywhere among the arguments; the flag is set before Load so it is
        // already in place while Build adds components.
        Application.isMobilePlatform = args.Contains("--mobile");
        // All other arguments are player names, the first being the local one; with none left,
        // Load throws on playerNames[0].
        Load(args.Where(a => a != "--mobile").ToArray());
        for (string line; (line = Console.ReadLine()) != null; )
        {
            Play(line);
            Print();
        }
    }

    public static void Load(params string[] playerNames)
    {
        Username.Name = playerNames[0];
        // Only registered here: LoadScene just records the name, and LoadPending then clears the
        // scene and pending coroutines and calls Build, so the scene exists when Load returns
        // rather than after the next frame.
        SceneManager.builders["Game"] = () => Build(playerNames);
        SceneManager.LoadScene("Game");
        SceneManager.LoadPending();
    }

    static void Build(string[] names)
    {
        // The spawned list is not part of GameObject.scene, which the reload clears, so it is
        // emptied here; otherwise sprays and gibs from before a reset would still be counted by
        // Print.
        NetworkServer.spawned.Clear();
        var listener = new GameObject("Main Camera").AddComponent<AudioListener>();
        new GameObject("AudioManager").AddComponent<AudioManager>().a = listener;
        new GameObject("EventSystemChecker").AddComponent<EventSystemChecker>();
        // Build creates no EventSystem directly; this line relies on one existing once the checker
        // has been added, and throws when FindObjectOfType finds none.
        Object.FindObjectOfType<EventSystem>().gameObject.AddComponent<Clicker>();
        health = Text("Health", "myhp");
        lookAt = Text("LookAt", "pns");
        var hud = new GameObject("HUD");
        scoreboard = new GameObject("Scoreboard");
        scoreboard.AddComponent<TMP_Text>();
        scoreboard.AddComponent<Leaderboard>();
        scoreboard.SetActive(false);
        hud.AddComponent<tab>().scoreboard = scoreboard;

        // Pixel 0, the left one, is opaque white; pixel 1 keeps the default Color, all components
        // 0, so it is fully transparent.
        var texture = new Texture2D(2, 1);
        texture.pixels[0] = new Color(1, 1, 1, 1);
        button = new GameObject("ResetButton");
        var image = button.AddComponent<Image>();
        image.sprite = new Sprite { texture = texture, rect = new Rect { width = 2, height = 1 } };
        image.rectTransform.position = new Vector3(100, 100, 0);
        // With the default pivot of 0.5, the rect spans -80 to 80 across and -20 to 20 up around
        // the position above, which is screen x 20 to 180 and y 80 to 120.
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

        // This one Shader object is both the first material's shader and the replacement's
        // original; the second material's Unlit shader appears in no definition.
        var standard = new Shader { name = "Standard" };
        mesh = new GameObject("Mesh");
        mesh.AddComponent<MeshRenderer>().sharedMaterials = new[] { new Material { shader = standard }, new Material { shader = new Shader { name = "Unlit" } } };
        var shaderSwitch = new GameObject("ShaderSwitch");
        // Kept inactive until the private list has been written: AddComponent on an active object
        // calls OnEnable at once, before Serialize could run, while SetActive(true) below calls it
        // with the list in place.
        shaderSwitch.SetActive(false);
        var replacement = new AutoMobileShaderSwitch.ReplacementDefinition { original = standard, replacement = new Shader { name = "Mobile/Diffuse" } };
        Serialize(shaderSwitch.AddComponent<AutoMobileShaderSwitch>(), "m_ReplacementList", new AutoMobileShaderSwitch.ReplacementList { items = new[] { replacement } });
        shaderSwitch.SetActive(true);
    }

    static TMP_Text Text(string name, string tag) => new GameObject(name) { tag = tag }.AddComponent<TMP_Text>();

    static GameObject Part(string name, Vector3 position, Quaternion rotation)
    {
        var part = new GameObject(name);
        part.transform.position = position;
        part.transform.rotation = rotation;
        return part;
    }

    // The local player at the origin, the others facing it: the first within 3 m, the rest farther.
    static GameObject Player(string name, int i)
    {
        // Worked positions: i 0 at the origin, i 1 at (0,0,2), 2 m away, i 2 at (3,0,5), about
        // 5.83 m, i 3 at (6,0,5), about 7.81 m; each further player sits 3 m farther along x.
        var at = i == 0 ? new Vector3() : i == 1 ? new Vector3(0, 0, 2) : new Vector3(3 * (i - 1), 0, 5);
        // Yaw chosen so that forward, which for a yaw y is (sin y, 0, cos y), points from the
        // player back to the origin: i 1 gets 180°, and i 2 gets about -149°, giving forward ≈
        // (-0.51, 0, -0.86).
        var facing = Quaternion.AngleAxis(i == 0 ? 0 : (float)(Math.Atan2(-at.x, -at.z) * 180 / Math.PI), Vector3.up);
        var camera = Part(name + " Camera", at, facing);
        var eye = camera.transform;
        camera.AddComponent<Camera>();
        camera.AddComponent<QuakeMode>();
        if (i == 0)
        {
            camera.AddComponent<Orbit>();
        }
        // 10 m behind the player along its facing: (0,0,-10) for player 0, and (0,0,12) for player
        // 1, who faces the origin.
        var freelook = Part(name + " Freelook", at + facing * new Vector3(0, 0, -10), facing);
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
        infection.inventory = new GameObject("Inventory");
        infection.playermodel = worldModel;
        infection.name = player.AddComponent<ScreenName>();
        infection.name.Name = i == 0 ? null : name;
        var pistol = player.AddComponent<weapon_pistol>();
        pistol.myCamera = eye;
        pistol.muzzleFlash = flash;
        var infect = player.AddComponent<Infect>();
        infect.myCamera = eye;
        infect.mySelf = infection;
        var tag = player.AddComponent<Spray>();
        tag.spray = spray;
        tag.camera = eye;
        player.AddComponent<DisplayHealth>().playerName = nameTag;
        var getName = player.AddComponent<GetPlayerName>();
        getName.myCamera = eye;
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

    // What the editor's serializer does for a private [SerializeField].
    public static void Serialize(object target, string field, object value)
    {
        // Only non-public instance fields match; a public or misspelt name makes GetField return
        // null, and the call then throws a NullReferenceException.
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
            // The numbers after '=' split at commas, e.g. "mouse=960,540" gives [960, 540]; a word
            // without '=' gives none, and text that is not a number throws FormatException, even
            // for words that end up held.
            var n = word.Split('=', ',').Skip(1).Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
            // A leading @ chooses the case by itself; otherwise the part before '=' does, and any
            // unmatched word, with or without '=', is held under its full text.
            switch (word[0] == '@' ? "@" : word.Split('=')[0])
            {
                case "@":
                    NetworkClient.localPlayer = players.First(p => p.name == word.Substring(1)).GetComponent<NetworkIdentity>();
                    break;
                case "MouseX":
                case "MouseY":
                    Input.axes["Mouse " + word[5]] = n[0];
                    break;
                case "mouse":
                    Input.mousePosition = new Vector3(n[0], n[1], 0);
                    break;
                case "click":
                    Clicker.click = new Vector2(n[0], n[1]);
                    break;
                case "wait":
                    wait = n[0];
                    break;
                default:
                    held.Add(word);
                    break;
            }
        }
        // This also releases whatever the previous line held, and only names not held before count
        // as pressed this frame.
        Input.Hold(held.ToArray());
        Engine.Frame();
        // The first frame counts toward the wait: with 0.1 s frames, wait=0.5 rounds to 5 and the
        // loop adds 4 more frames, while wait=0.14 rounds to 1 and adds none.
        for (int frame = (int)Math.Round(wait / Time.deltaTime); frame > 1; frame--)
        {
            // Later frames hold nothing and have no mouse axes, so keys and mouse motion from the
            // line act on its first frame only.
            Input.Hold();
            Input.axes.Clear();
            Engine.Frame();
        }
        NetworkClient.localPlayer = players[0].GetComponent<NetworkIdentity>();
    }

    static void Print()
    {
        var me = players[0];
        var pistol = me.GetComponent<weapon_pistol>();
        var camera = pistol.myCamera;
        var infection = me.GetComponent<Infection>();
        var c = infection.player;
        Console.WriteLine($"t={Time.time:F1} HUD: {health.text} | look-at: {lookAt.text}");
        Console.WriteLine("players: " + string.Join(", ", players.Select(p => p.GetComponent<ScreenName>().Name + " " + p.GetComponent<Infection>().Infected)));
        Console.WriteLine($"fov {camera.GetComponent<Camera>().fieldOfView}, facing {camera.forward}, freelook at {infection.freelookCamera.transform.position}, ragdoll at {ragdoll.transform.position}");
        Console.WriteLine($"fullscreen {Screen.fullScreen}, cursor {Cursor.lockState}, visible {Cursor.visible}, animation {me.GetComponent<AnimationForPlayer>().guysAnimator.state}, "
            + $"flash {pistol.muzzleFlash.activeSelf}, inventory {infection.inventory.activeSelf}, speeds {c.moveSpeed} {c.jumpSpeed} {c.xMouseSensitivity} {c.yMouseSensitivity}");
        Console.WriteLine($"sprays {Spawned("spray")}, gibs {Spawned("gibs")}, last click {Clicker.last}" + (scoreboard.activeSelf ? ", scoreboard:" + scoreboard.GetComponent<TMP_Text>().text.Replace('\n', ' ') : ""));
        if (!shown)
        {
            shown = true;
            foreach (var m in players.Select(p => p.GetComponent<AnimationForPlayer>()))
            {
                Console.WriteLine($"{m.gameObject.name} shows body {m.guy.enabled}, view models {m.viewmodels[0].enabled}, world models {m.worldmodels[0].enabled}");
            }
            Console.WriteLine($"EventSystem {Object.FindObjectOfType<EventSystem>() != null}, listeners on: {string.Join(" ", Object.FindObjectsOfType<AudioListener>().Where(a => a.enabled).Select(a => a.gameObject.name).DefaultIfEmpty("none"))}, "
                + $"mesh shaders: {string.Join(" ", mesh.GetComponent<MeshRenderer>().sharedMaterials.Select(m => m.shader.name))}");
        }
    }

    /// <summary>
    /// Matches by name prefix, since the stub's Instantiate names a copy after its original plus
    /// "(Clone)": "gibs" counts "gibs(Clone)".
    /// </summary>
    static int Spawned(string prefab) => NetworkServer.spawned.Count(o => o.name.StartsWith(prefab));
}

// The host's event system: where the button's raycast filter lets a click through, holds "ResetObject".
public class Clicker : MonoBehaviour
{
    /// <summary>
    /// Null when no click is pending; Update clears it after testing it, so each click is tested
    /// once.
    /// </summary>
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
                // Added on top of what is already held, so nothing is released; as the name is
                // new, it also counts as pressed for behaviours updated later in this frame, until
                // Engine.Frame clears the pressed set at its end.
                Input.Hold(Input.held.Append("ResetObject").ToArray());
            }
            click = null;
        }
    }
}
