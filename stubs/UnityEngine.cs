// Stand-in for the Unity engine, the host, which is not rebuilt: only what src/ and the start call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 zero => new Vector3(0, 0, 0);
    public static Vector3 up => new Vector3(0, 1, 0);
    public static Vector3 forward => new Vector3(0, 0, 1);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a) => a * -1;
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public static bool operator ==(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
    public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
    internal static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
}

public struct Quaternion
{
    public float x, y, z, w;
    public static Quaternion identity => new Quaternion { w = 1 };
    public static Quaternion AngleAxis(float angle, Vector3 axis)
    {
        double h = angle * Math.PI / 360;
        float s = (float)Math.Sin(h);
        return new Quaternion { x = axis.x * s, y = axis.y * s, z = axis.z * s, w = (float)Math.Cos(h) };
    }
    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        Vector3 u = new Vector3(q.x, q.y, q.z), t = Vector3.Cross(u, v) * 2;
        return v + t * q.w + Vector3.Cross(u, t);
    }
}

public struct Color
{
    public float r, g, b, a;
    public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    public static Color white => new Color(1, 1, 1, 1);
    public static Color Lerp(Color a, Color b, float t)
    {
        t = Math.Clamp(t, 0, 1);
        return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
    }
}

public static class Mathf
{
    public const float Rad2Deg = 57.29578f;
    public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
}

public static class Random
{
    static readonly System.Random gerador = new System.Random();
    /// <summary>
    /// Max is excluded here, since NextDouble stays below 1, unlike Unity, whose float Range can
    /// return max.
    /// </summary>
    public static float Range(float min, float max) => min + (float)gerador.NextDouble() * (max - min);
}

public static class Time
{
    public static float deltaTime;
    public static float timeScale = 1;
}

public enum KeyCode { G, Space }
public enum Space { World }

public static class Input
{
    public static bool GetKeyDown(KeyCode key) => Engine.keys.Contains(key);
}

public static class PlayerPrefs
{
    /// <summary>
    /// Values live only in memory and Engine.Reset clears them, unlike Unity, which keeps them
    /// between runs.
    /// </summary>
    internal static Dictionary<string, int> valores = new();
    public static int GetInt(string key) => valores.GetValueOrDefault(key);
    public static void SetInt(string key, int value) => valores[key] = value;
}

public class WaitForSeconds
{
    internal float seconds;
    public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

public class Object
{
    public string name;

    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        var clone = new GameObject(original.name + "(Clone)") { tag = original.tag, activeSelf = original.activeSelf };
        clone.transform.position = position;
        clone.transform.rotation = rotation;
        // Components are shallow copies and get no Awake, unlike Unity, which sends Awake to the
        // clone's scripts; Skip(1) leaves out the Transform, since the clone already made its own.
        foreach (var c in original.components.Skip(1))
            clone.Add(c.Clone());
        return clone;
    }

    // As in Unity, the object leaves the scene at the end of the frame, or t seconds later.
    public static void Destroy(GameObject obj, float t = 0) => Engine.destroys.Add((obj, Engine.time + t));

    public static T FindObjectOfType<T>() => Engine.Live().OfType<T>().FirstOrDefault();
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public bool activeSelf = true;
    public Transform transform;
    internal List<Component> components = new();

    public GameObject(string name)
    {
        this.name = name;
        transform = Add(new Transform());
        Engine.objects.Add(this);
    }

    internal T Add<T>(T c) where T : Component
    {
        c.gameObject = this;
        components.Add(c);
        // Awake is sent even when the object is inactive, unlike Unity, which waits until the
        // object is activated.
        Engine.Send(c, "Awake");
        return c;
    }

    public T AddComponent<T>() where T : Component, new() => Add(new T());
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    /// <summary>
    /// Only the flag changes: no OnEnable or OnDisable is sent, unlike Unity.
    /// </summary>
    public void SetActive(bool value) { activeSelf = value; }
    public bool CompareTag(string tag) => this.tag == tag;
    public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(g => g.activeSelf && g.tag == tag).ToArray();
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    internal Component Clone() => (Component)MemberwiseClone();
}

public class Transform : Component
{
    public Vector3 position;
    public Quaternion rotation = Quaternion.identity;
    public Vector3 up => rotation * Vector3.up;
    public void Translate(Vector3 translation, Space relativeTo) { position += translation; }
}

public class MonoBehaviour : Component
{
    public void StartCoroutine(IEnumerator routine) => Engine.Step(new Engine.Routine { owner = this, it = routine });
}

public class Rigidbody2D : Component
{
    public Vector3 velocity;
    /// <summary>
    /// Force goes straight into velocity and nothing moves the body by it, unlike Unity, where mass
    /// scales the force and the physics step moves the body.
    /// </summary>
    public void AddForce(Vector3 force) { velocity += force; }
}

public class SpriteRenderer : Component
{
    public Color color = Color.white;
}

public class AudioClip : Object { }

// Sound is a device: a clip played is written on standard output.
public class AudioSource : Component
{
    public void PlayOneShot(AudioClip clip, float volumeScale) => Console.WriteLine(FormattableString.Invariant($"sound {clip.name} {volumeScale}"));
}

public class Collision2D
{
    public GameObject gameObject;
}

// The host's side: the scene, and the frames it runs.
public static class Engine
{
    internal class Routine { public MonoBehaviour owner; public IEnumerator it; public double at; }

    public static readonly List<GameObject> objects = new();
    internal static readonly List<(GameObject obj, double at)> destroys = new();
    internal static readonly HashSet<KeyCode> keys = new();
    static readonly List<Routine> routines = new();
    static readonly HashSet<Component> started = new();
    internal static double time, fixedTime;

    public static void Reset()
    {
        objects.Clear(); destroys.Clear(); keys.Clear(); routines.Clear(); started.Clear(); PlayerPrefs.valores.Clear();
        time = fixedTime = 0;
    }

    // A prefab is an asset: it is not in the scene and only its clones are.
    public static GameObject Prefab(string name)
    {
        var obj = new GameObject(name);
        objects.Remove(obj);
        return obj;
    }

    public static void Press(KeyCode key) => keys.Add(key);

    public static void Collide(GameObject obj, GameObject other)
    {
        foreach (var c in obj.components.ToArray())
            Call(c, "OnCollisionEnter2D", new Collision2D { gameObject = other });
    }

    public static void Frame(float deltaTime)
    {
        Time.deltaTime = deltaTime * Time.timeScale;
        time += Time.deltaTime;
        for (; fixedTime < time - 0.01; fixedTime += 0.02f)
            foreach (var c in Live())
                Call(c, "FixedUpdate");
        foreach (var c in Live())
            Call(c, "Update");
        foreach (var r in routines.ToArray())
            if (r.at <= time + 1e-5 && Alive(r.owner))
                Step(r);
        foreach (var d in destroys.ToArray())
            if (d.at <= time + 1e-5)
            {
                objects.Remove(d.obj);
                destroys.Remove(d);
            }
        keys.Clear();
    }

    internal static Component[] Live() => objects.Where(g => g.activeSelf).SelectMany(g => g.components).ToArray();

    static bool Alive(Component c) => c.gameObject.activeSelf && objects.Contains(c.gameObject);

    static void Call(Component c, string message, params object[] args)
    {
        if (!Alive(c))
            return;
        if (started.Add(c))
            Send(c, "Start");
        Send(c, message, args);
    }

    internal static void Send(Component c, string message, params object[] args) =>
        c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(c, args);

    internal static void Step(Routine r)
    {
        routines.Remove(r);
        if (!r.it.MoveNext())
            return;
        r.at = time + ((r.it.Current as WaitForSeconds)?.seconds ?? 0);
        routines.Add(r);
    }
}
