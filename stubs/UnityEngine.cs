// Stand-in for the Unity engine: a plain world of GameObjects that runs the scripts of src/ here,
// with only the members that they and the host program (host/) call. Not the real engine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

public record struct Vector2(float x, float y) {
    public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
    public static Vector2 operator *(Vector2 a, float k) => new Vector2(a.x * k, a.y * k);
    public static float Distance(Vector2 a, Vector2 b) => MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
}

public record struct Vector3(float x, float y, float z) {
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator *(Vector3 a, float k) => new Vector3(a.x * k, a.y * k, a.z * k);
    public static float Distance(Vector3 a, Vector3 b) => MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
}

public record struct Color(float r, float g, float b, float a) {
    public static Color operator -(Color c, Color d) => new Color(c.r - d.r, c.g - d.g, c.b - d.b, c.a - d.a);
}

public static class Mathf {
    public static float Sin(float f) => MathF.Sin(f);
}

public static class Random {
    static readonly System.Random random = new System.Random();
    public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
}

public static class Debug {
    public static void Log(object message) => Console.WriteLine(message);
}

public static class Time {
    public static float deltaTime = 0.02f;
    public static float time;
}

/// <summary>
/// The host sets the mouse in screen pixels and holds the button down for one frame.
/// </summary>
public static class Input {
    public static Vector3 mousePosition;
    public static bool buttonDown;
    public static bool GetMouseButtonDown(int button) => buttonDown;
}

/// <summary>
/// Kept as key=value lines in a file, so progress outlives a restart; the file is the setting
/// PLAYERPREFS, playerprefs.txt in the working folder by default.
/// </summary>
public static class PlayerPrefs {
    public static string path = Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.txt";

    static Dictionary<string, int> Read() => File.Exists(path)
        ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
        : new Dictionary<string, int>();

    public static bool HasKey(string key) => Read().ContainsKey(key);
    public static int GetInt(string key) => Read().GetValueOrDefault(key);

    public static void SetInt(string key, int value) {
        var prefs = Read();
        prefs[key] = value;
        File.WriteAllLines(path, prefs.Select(p => p.Key + "=" + p.Value));
    }
}

public class Object {
    public string name;
    internal bool destroyed;

    static bool Dead(Object o) => o is null || o.destroyed || o is Component c && c.gameObject.destroyed;
    public static bool operator ==(Object a, Object b) => Dead(a) && Dead(b) || ReferenceEquals(a, b);
    public static bool operator !=(Object a, Object b) => !(a == b);
    public override bool Equals(object o) => o is Object b ? this == b : o is null && Dead(this);
    public override int GetHashCode() => base.GetHashCode();

    public static void Destroy(Object obj) {
        if (obj is GameObject go && !go.destroyed) {
            go.destroyed = true;
            GameObject.all.Remove(go);
            foreach (var child in go.children) Destroy(child);
        }
    }

    public static void DontDestroyOnLoad(GameObject target) => target.kept = true;

    /// <summary>
    /// Copies the object with its children and components into the scene; fields that point into
    /// the copied tree point at the copies. Children enter the scene before their parent.
    /// </summary>
    public static GameObject Instantiate(GameObject original) {
        var copies = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
        var copy = Copy(original, null, copies);
        foreach (var (from, to) in copies)
            if (from is Component && from is not Transform)
                for (var type = from.GetType(); type != typeof(Component); type = type.BaseType)
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                        var value = field.GetValue(from);
                        field.SetValue(to, value != null && copies.TryGetValue(value, out var c) ? c : value);
                    }
        foreach (var go in copies.Values.OfType<GameObject>()) go.Send("Awake");
        return copy;
    }

    static GameObject Copy(GameObject original, GameObject parent, Dictionary<object, object> copies) {
        var copy = new GameObject(original.name, parent, true) { tag = original.tag };
        copies[original] = copy;
        copies[original.transform] = copy.transform;
        copy.transform.position = original.transform.position;
        copy.transform.localScale = original.transform.localScale;
        foreach (var c in original.components) copies[c] = copy.Add((Component)Activator.CreateInstance(c.GetType()));
        foreach (var child in original.children) Copy(child, copy, copies);
        copy.prefab = false;
        GameObject.all.Add(copy);
        return copy;
    }
}

/// <summary>
/// A prefab is a GameObject made with prefab true: it and its children stay out of the scene.
/// </summary>
public class GameObject : Object {
    public static readonly List<GameObject> all = new List<GameObject>();
    public string tag = "Untagged";
    public Transform transform;
    internal readonly List<Component> components = new List<Component>();
    internal readonly List<GameObject> children = new List<GameObject>();
    internal bool kept, prefab;

    public GameObject(string name, GameObject parent = null, bool prefab = false) {
        this.name = name;
        transform = new Transform { gameObject = this, parent = parent?.transform };
        parent?.children.Add(this);
        this.prefab = prefab || parent != null && parent.prefab;
        if (!this.prefab) all.Add(this);
    }

    internal Component Add(Component c) {
        c.gameObject = this;
        components.Add(c);
        return c;
    }

    public T AddComponent<T>() where T : Component, new() => (T)Add(new T());
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public static GameObject Find(string name) => all.FirstOrDefault(go => go.name == name);
    public static GameObject[] FindGameObjectsWithTag(string tag) => all.Where(go => go.tag == tag).ToArray();

    /// <summary>
    /// Calls the message on each of this object's behaviours that declares it, private or not.
    /// </summary>
    public void Send(string message, params object[] args) {
        foreach (var b in components.OfType<MonoBehaviour>().ToArray())
            if (!destroyed)
                b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, args);
    }
}

public class Component : Object {
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Transform : Component {
    public Vector3 position;
    public Vector3 localScale = new Vector3(1, 1, 1);
    public Transform parent;
}

public class MonoBehaviour : Component {
}

public class Sprite : Object {
}

public record struct Material(Color color);

public class Renderer : Component {
    public bool enabled = true;
    public Material material = new Material(new Color(1, 1, 1, 1));
}

public class SpriteRenderer : Renderer {
    public Sprite sprite;
    public int sortingOrder;
}

/// <summary>
/// Play writes the sound's object name; it then plays for half a second of game time.
/// </summary>
public class AudioSource : Component {
    public float volume = 1;
    float end;
    public bool isPlaying => Time.time < end;

    public void Play() {
        end = Time.time + 0.5f;
        Console.WriteLine("sound " + gameObject.name);
    }
}

/// <summary>
/// A fixed orthographic mapping: pixelsPerUnit screen pixels to a world unit.
/// </summary>
public class Camera : Component {
    public const float pixelsPerUnit = 100;
    public static Camera main => GameObject.Find("Main Camera")?.GetComponent<Camera>();
    public Vector3 ScreenToWorldPoint(Vector3 position) => position * (1 / pixelsPerUnit);
}

public class Collision2D {
    public GameObject gameObject;
}

/// <summary>
/// Its box is its object's position plus or minus half its localScale.
/// </summary>
public class BoxCollider2D : Component {
    public bool OverlapPoint(Vector3 p) => Math.Abs(p.x - transform.position.x) <= transform.localScale.x / 2
        && Math.Abs(p.y - transform.position.y) <= transform.localScale.y / 2;
}

/// <summary>
/// A body of mass 1: a step that would take it into a box leaves it where it was and stops it, and
/// each new contact sends OnCollisionEnter2D.
/// </summary>
public class Rigidbody2D : Component {
    public float gravityScale = 1;
    public float angularVelocity;
    public Vector2 velocity;
    Vector2 force;
    List<GameObject> contacts = new List<GameObject>();

    public void AddForce(Vector2 f) => force += f;
    public void AddTorque(float torque) => angularVelocity += torque * Time.deltaTime;

    internal void Step() {
        velocity += (force + new Vector2(0, -9.81f * gravityScale)) * Time.deltaTime;
        force = new Vector2(0, 0);
        var next = transform.position + new Vector3(velocity.x, velocity.y, 0) * Time.deltaTime;
        var hits = GameObject.all.Where(go => go.GetComponent<BoxCollider2D>()?.OverlapPoint(next) == true).ToList();
        if (hits.Count > 0) velocity = new Vector2(0, 0);
        else transform.position = next;
        foreach (var hit in hits.Except(contacts)) gameObject.Send("OnCollisionEnter2D", new Collision2D { gameObject = hit });
        contacts = hits;
    }
}

/// <summary>
/// The host registers the scenes in build order and calls Frame; loads are carried out at the end
/// of a frame, and Quit sets quit for the host to end the program.
/// </summary>
public static class Application {
    public static List<(string name, Action build)> scenes = new List<(string, Action)>();
    public static bool quit;
    static int next = -1;

    public static void LoadLevel(string name) => next = scenes.FindIndex(s => s.name == name);
    public static void LoadLevel(int index) => next = index;
    public static void Quit() => quit = true;

    public static void Frame() {
        Time.time += Time.deltaTime;
        Send("FixedUpdate");
        foreach (var body in GameObject.all.Select(go => go.GetComponent<Rigidbody2D>()).Where(b => b != null).ToArray()) body.Step();
        Send("Update");
        Send("OnGUI");
        if (next >= 0) Load();
    }

    static void Send(string message) {
        foreach (var go in GameObject.all.ToArray()) go.Send(message);
    }

    public static void Load() {
        var scene = scenes[next];
        next = -1;
        foreach (var go in GameObject.all.Where(go => go.transform.parent is null && !go.kept).ToArray()) Object.Destroy(go);
        int first = GameObject.all.Count;
        scene.build();
        Console.WriteLine("scene " + scene.name);
        foreach (var go in GameObject.all.Skip(first).ToArray()) go.Send("Awake");
    }
}
}

namespace UnityEngine.UI {

public class Text : Component {
    public string text;
}
}
