// Stand-in for the Unity engine: the members the scripts call, and a frame step and input setters for a host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine;

public class Object
{
    public string name;

    /// <summary>
    /// Only a null check; in Unity a destroyed object also converts to false.
    /// </summary>
    public static implicit operator bool(Object o) => !(o is null);

    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
    {
        // Makes a new, empty GameObject and copies no components, and as T gives null unless T is
        // GameObject; Unity clones the original with its components.
        var copy = new GameObject(original.name + "(Clone)");
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        return copy as T;
    }

    public static T FindObjectOfType<T>() => FindObjectsOfType<T>().FirstOrDefault();

    public static T[] FindObjectsOfType<T>() => GameObject.scene.Where(g => g.activeSelf).SelectMany(g => g.components.OfType<T>()).ToArray();
}

public class GameObject : Object
{
    public static List<GameObject> scene = new List<GameObject>();
    public string tag = "Untagged";
    public bool activeSelf = true;
    public Transform transform;
    public List<Component> components = new List<Component>();

    public GameObject(string name)
    {
        this.name = name;
        transform = new Transform { gameObject = this };
        components.Add(transform);
        scene.Add(this);
    }

    public void SetActive(bool value)
    {
        // Unity calls OnEnable only on enabled behaviours and calls OnDisable on deactivation;
        // this calls OnEnable on every component and nothing on deactivation.
        bool enabling = value && !activeSelf;
        activeSelf = value;
        if (enabling)
        {
            components.ForEach(c => Engine.Call(c, "OnEnable"));
        }
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T AddComponent<T>() where T : Component, new()
    {
        var c = new T { gameObject = this };
        components.Add(c);
        // Awake runs here even on an inactive object; Unity defers it until the object is first
        // activated.
        Engine.Call(c, "Awake");
        if (activeSelf)
        {
            Engine.Call(c, "OnEnable");
        }
        return c;
    }

    /// <summary>
    /// An undefined tag simply matches nothing here, while Unity throws a UnityException.
    /// </summary>
    public static GameObject[] FindGameObjectsWithTag(string tag) => scene.Where(g => g.activeSelf && g.tag == tag).ToArray();

    public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;

    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Behaviour : Component
{
    public bool enabled = true;
    internal bool started;
}

public class MonoBehaviour : Behaviour
{
    public void StartCoroutine(IEnumerator routine) => Engine.Resume(routine);
}

public class WaitForSeconds
{
    public float seconds;

    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public static class Engine
{
    internal static List<(IEnumerator routine, float until)> routines = new List<(IEnumerator, float)>();

    // A WaitForSeconds resumes once its time has passed, a yield null at the next frame.
    internal static void Resume(IEnumerator routine)
    {
        if (routine.MoveNext())
        {
            routines.Add((routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0.001f)));
        }
    }

    public static void Frame()
    {
        var behaviours = GameObject.scene.ToArray().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();
        foreach (var b in behaviours.Where(Live))
        {
            Begin(b);
        }
        foreach (var b in behaviours.Where(Live))
        {
            Begin(b);
            Call(b, "Update");
        }
        foreach (var r in routines.Where(r => Time.time + 1e-4f >= r.until).ToArray())
        {
            routines.Remove(r);
            Resume(r.routine);
        }
        Time.time += Time.deltaTime;
        Input.down.Clear();
        SceneManagement.SceneManager.LoadPending();
    }

    static bool Live(MonoBehaviour b) => b.enabled && b.gameObject.activeSelf;

    static void Begin(MonoBehaviour b)
    {
        if (!b.started)
        {
            b.started = true;
            Call(b, "Start");
        }
    }

    public static void Call(object target, string method)
    {
        target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, null);
    }
}

public class Transform : Component
{
    public Vector3 position;
    public Quaternion rotation = Quaternion.identity;
    public Vector3 forward => rotation * Vector3.forward;
    /// <summary>
    /// Yaw only, in -180..180 from Atan2; Unity returns all three angles in 0..360.
    /// </summary>
    public Vector3 eulerAngles => new Vector3(0, (float)(Math.Atan2(forward.x, forward.z) * 180 / Math.PI), 0);

    public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self)
    {
        var q = Quaternion.AngleAxis(angle, axis);
        rotation = relativeTo == Space.Self ? rotation * q : q * rotation;
    }

    public void Translate(Vector3 translation) => position = position + rotation * translation;

    public void RotateAround(Vector3 point, Vector3 axis, float angle)
    {
        var q = Quaternion.AngleAxis(angle, axis);
        position = point + q * (position - point);
        rotation = q * rotation;
    }
}

public enum Space { World, Self }

public struct Vector2
{
    public float x, y;

    public Vector2(float x, float y) => (this.x, this.y) = (x, y);
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

    public static Vector3 up => new Vector3(0, 1, 0);
    public static Vector3 right => new Vector3(1, 0, 0);
    public static Vector3 forward => new Vector3(0, 0, 1);
    public float magnitude => (float)Math.Sqrt(Dot(this, this));
    /// <summary>
    /// A zero vector gives NaN components here; Unity returns a zero vector for very short ones.
    /// </summary>
    public Vector3 normalized => this * (1 / magnitude);

    public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
}

public struct Quaternion
{
    public float x, y, z, w;

    public Quaternion(float x, float y, float z, float w) => (this.x, this.y, this.z, this.w) = (x, y, z, w);

    public static Quaternion identity => new Quaternion(0, 0, 0, 1);

    public static Quaternion AngleAxis(float angle, Vector3 axis)
    {
        var v = axis.normalized * (float)Math.Sin(angle * Math.PI / 360);
        return new Quaternion(v.x, v.y, v.z, (float)Math.Cos(angle * Math.PI / 360));
    }

    public static Quaternion Euler(Vector3 e) => AngleAxis(e.y, Vector3.up) * AngleAxis(e.x, Vector3.right) * AngleAxis(e.z, Vector3.forward);

    public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
        a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
        a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
        a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
        a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        var r = q * new Quaternion(v.x, v.y, v.z, 0) * new Quaternion(-q.x, -q.y, -q.z, q.w);
        return new Vector3(r.x, r.y, r.z);
    }
}

public struct Ray
{
    public Vector3 origin, direction;

    public Ray(Vector3 origin, Vector3 direction) => (this.origin, this.direction) = (origin, direction.normalized);
}

public struct RaycastHit
{
    public float distance;
    public Collider collider;
}

public class Collider : Component
{
    public float radius = 0.5f;
}

public static class Physics
{
    public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
    {
        hit = default;
        foreach (var c in Object.FindObjectsOfType<Collider>())
        {
            var o = c.transform.position - ray.origin;
            // Every collider is treated as a sphere of its radius around its object's position;
            // Unity takes the shape from the concrete collider type.
            float along = Vector3.Dot(o, ray.direction), oo = Vector3.Dot(o, o), r2 = c.radius * c.radius, d2 = oo - along * along;
            float t = along - (float)Math.Sqrt(r2 - d2);
            if (oo > r2 && d2 <= r2 && t >= 0 && t <= maxDistance && (hit.collider == null || t < hit.distance))
            {
                hit = new RaycastHit { distance = t, collider = c };
            }
        }
        return hit.collider != null;
    }
}

public class Camera : Behaviour
{
    public float fieldOfView = 60;

    public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / Screen.width, p.y / Screen.height, p.z);
}

public enum KeyCode { A, D, E, H, S, T, W, Tab, F11 }

// Held: keys by KeyCode name, mouse buttons as Mouse0, and buttons.
public static class Input
{
    public static Vector3 mousePosition;
    public static Dictionary<string, float> axes = new Dictionary<string, float>();
    public static HashSet<string> held = new HashSet<string>(), down = new HashSet<string>();

    public static void Hold(params string[] names)
    {
        held.IntersectWith(names);
        foreach (var n in names.Where(held.Add))
        {
            down.Add(n);
        }
    }

    public static bool GetKey(KeyCode key) => held.Contains(key.ToString());
    public static bool GetKeyDown(KeyCode key) => down.Contains(key.ToString());
    public static bool GetMouseButton(int button) => held.Contains("Mouse" + button);
    public static bool GetMouseButtonDown(int button) => down.Contains("Mouse" + button);
    public static bool GetButton(string name) => held.Contains(name);
    public static bool GetButtonDown(string name) => down.Contains(name);
    public static float GetAxis(string name) => axes.TryGetValue(name, out float v) ? v : 0;
}

public enum CursorLockMode { None, Locked }

public static class Cursor
{
    public static CursorLockMode lockState;
    public static bool visible = true;
}

public static class Screen
{
    public static bool fullScreen;
    public static int width = 1920, height = 1080;
}

public static class Time
{
    public static float deltaTime = 0.1f, time;
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
    public static void LogError(object message) => Console.WriteLine(message);
}

public static class Application
{
    /// <summary>
    /// A fixed relative folder; Unity gives a per-application data directory.
    /// </summary>
    public static string persistentDataPath = ".";
    public static bool isMobilePlatform;
}

public static class JsonUtility
{
    public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
}

public class Renderer : Component
{
    public bool enabled = true;
    public Material[] sharedMaterials = new Material[0];
}

public class MeshRenderer : Renderer { }

public class SkinnedMeshRenderer : Renderer { }

public class Material : Object
{
    public Shader shader;
}

public class Shader : Object { }

public class Animator : Behaviour
{
    public string state;

    public void Play(string stateName) => state = stateName;
}

public class AudioListener : Behaviour { }

public struct Color
{
    public float r, g, b, a;

    public Color(float r, float g, float b, float a) => (this.r, this.g, this.b, this.a) = (r, g, b, a);

    public static Color Lerp(Color p, Color q, float t) => new Color(p.r + (q.r - p.r) * t, p.g + (q.g - p.g) * t, p.b + (q.b - p.b) * t, p.a + (q.a - p.a) * t);
}

public struct Color32
{
    public byte r, g, b, a;
}

public class Texture2D : Object
{
    public int width, height;
    public bool isReadable = true;
    public Color[] pixels;

    public Texture2D(int width, int height) => (this.width, this.height, pixels) = (width, height, new Color[width * height]);

    public Color32[] GetPixels32()
    {
        if (!isReadable)
        {
            throw new UnityException($"Texture '{name}' is not readable.");
        }
        return pixels.Select(c => new Color32 { r = (byte)(c.r * 255), g = (byte)(c.g * 255), b = (byte)(c.b * 255), a = (byte)(c.a * 255) }).ToArray();
    }

    public Color GetPixelBilinear(float u, float v)
    {
        float x = Math.Clamp(u * width - 0.5f, 0, width - 1), y = Math.Clamp(v * height - 0.5f, 0, height - 1);
        int x0 = (int)x, y0 = (int)y, x1 = Math.Min(x0 + 1, width - 1), y1 = Math.Min(y0 + 1, height - 1);
        Color Row(int row) => Color.Lerp(pixels[row * width + x0], pixels[row * width + x1], x - x0);
        return Color.Lerp(Row(y0), Row(y1), y - y0);
    }
}

public class Sprite : Object
{
    public Texture2D texture;
    public Rect rect;
}

public struct Rect
{
    public float x, y, width, height;
}

public class RectTransform : Transform
{
    public Vector2 pivot = new Vector2(0.5f, 0.5f), sizeDelta;
    public Rect rect => new Rect { x = -pivot.x * sizeDelta.x, y = -pivot.y * sizeDelta.y, width = sizeDelta.x, height = sizeDelta.y };
}

public static class RectTransformUtility
{
    public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
    {
        // Always true and a plain offset from the rectangle's position, ignoring the camera; Unity
        // also applies the rectangle's rotation and scale.
        localPoint = new Vector2(screenPoint.x - rect.position.x, screenPoint.y - rect.position.y);
        return true;
    }
}

public interface ICanvasRaycastFilter
{
    bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
}

public class UnityException : Exception
{
    public UnityException(string message) : base(message) { }
}

public class SerializeField : Attribute { }

public class RequireComponent : Attribute
{
    public RequireComponent(Type type) { }
}
