// Stand-in for Unity's engine (not Unity): the frame loop, coroutines, time, input, logging,
// resources and PlayerPrefs. Engine is the host's side: it runs frames and builds assets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine;

public static class Engine
{
    public const float FrameTime = 1f / 60f;
    internal static readonly List<GameObject> all = new List<GameObject>();
    internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
    internal static readonly List<(Object obj, float time)> destroyQueue = new List<(Object, float)>();
    static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
    static int frameCount;

    // A prefab: it and what is built under it get no lifecycle calls until instantiated.
    public static GameObject NewAsset(string name) { return new GameObject(name) { asset = true }; }

    // Every live component of type T on an active object in the scene.
    public static IEnumerable<T> Live<T>()
    {
        return all.ToList().Where(g => !g.destroyed && !g.IsAsset && g.activeInHierarchy)
            .SelectMany(g => g.components.Where(c => !c.destroyed).OfType<T>().ToList());
    }

    // Empties the scene and resets time and input.
    public static void Reset()
    {
        foreach (GameObject g in all) g.destroyed = true;
        all.Clear();
        coroutines.Clear();
        destroyQueue.Clear();
        Time.time = 0f;
        Time.timeScale = 1f;
        Input.buttons.Clear();
    }

    // One frame: Start, FixedUpdate and physics (not while time is frozen), Update,
    // coroutines, LateUpdate, then the destroys that are due.
    public static void Step()
    {
        frameCount++;
        Time.unscaledDeltaTime = FrameTime;
        Time.deltaTime = FrameTime * Time.timeScale;
        Time.time += Time.deltaTime;
        var behaviours = Live<MonoBehaviour>().ToList();
        foreach (MonoBehaviour b in behaviours.Where(b => !b.started))
        {
            b.started = true;
            Send(b, "Start");
        }
        // FixedUpdate and the physics step run exactly once per frame with this frame's deltaTime,
        // unlike Unity, which runs them on a fixed timestep that may fire zero or several times
        // per frame; with timeScale at zero they are skipped entirely.
        if (Time.timeScale > 0f)
        {
            foreach (MonoBehaviour b in behaviours) Send(b, "FixedUpdate");
            Physics2D.Step(Time.deltaTime);
        }
        foreach (MonoBehaviour b in behaviours) Send(b, "Update");
        foreach (Coroutine co in coroutines.ToList())
        {
            if (co.done || !co.owner) coroutines.Remove(co);
            else if (co.owner.gameObject.activeInHierarchy && co.frame != frameCount && co.resumeAt <= Time.time)
                Advance(co);
        }
        foreach (MonoBehaviour b in behaviours) Send(b, "LateUpdate");
        Input.EndFrame();
        foreach (var due in destroyQueue.Where(d => d.time <= Time.time).ToList())
        {
            destroyQueue.Remove(due);
            if (due.obj is GameObject g) DestroyTree(g);
            else due.obj.destroyed = true;
        }
    }

    static void DestroyTree(GameObject g)
    {
        g.destroyed = true;
        all.Remove(g);
        g.transform.parent?.children.Remove(g.transform);
        foreach (Transform child in g.transform.children.ToList()) DestroyTree(child.gameObject);
    }

    internal static void Advance(Coroutine co)
    {
        if (co.done || !co.routine.MoveNext())
        {
            co.done = true;
            return;
        }
        co.frame = frameCount;
        // Any yield other than WaitForSeconds resumes on the next frame here, including null, a
        // returned Coroutine or an end-of-frame wait; Unity would wait for a nested coroutine to
        // finish, or for the end of the frame.
        co.resumeAt = co.routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0f;
    }

    internal static void AwakeTree(GameObject g)
    {
        if (!g.activeInHierarchy || g.IsAsset) return;
        foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().ToList()) Awaken(m);
        foreach (Transform child in g.transform.children.ToList()) AwakeTree(child.gameObject);
    }

    internal static void Awaken(MonoBehaviour m)
    {
        if (m.awoken) return;
        m.awoken = true;
        Send(m, "Awake");
    }

    static void Send(MonoBehaviour b, string name)
    {
        MethodInfo m = FindMethod(b.GetType(), name);
        if (m != null && b && (name == "Awake" || b.isActiveAndEnabled)) Call(b, m, null);
    }

    internal static MethodInfo FindMethod(Type type, string name)
    {
        if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
        for (Type t = type; t != null && found == null; t = t.BaseType)
            found = t.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        return methods[(type, name)] = found;
    }

    // As in Unity, an exception in a script is logged and the frame goes on.
    internal static object Call(object target, MethodInfo m, object[] args)
    {
        try
        {
            return m.Invoke(target, args);
        }
        catch (TargetInvocationException e)
        {
            Debug.LogError(e.InnerException);
            return null;
        }
    }
}

public sealed class Coroutine
{
    internal IEnumerator routine;
    internal MonoBehaviour owner;
    internal int frame;
    internal float resumeAt;
    internal bool done;
}

public class WaitForSeconds
{
    internal readonly float seconds;

    public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

public static class Time
{
    public static float deltaTime { get; internal set; }
    public static float unscaledDeltaTime { get; internal set; }
    public static float time { get; internal set; }
    public static float timeScale = 1f;
}

// The host holds and lets go of buttons ("Jump", "Mouse0"); Down and Up are true on the frame
// in which that changed.
public static class Input
{
    internal static readonly Dictionary<string, (bool held, bool down, bool up)> buttons = new Dictionary<string, (bool, bool, bool)>();

    public static void SetButton(string button, bool held)
    {
        var s = State(button);
        if (s.held != held) buttons[button] = (held, s.down || held, s.up || !held);
    }

    static (bool held, bool down, bool up) State(string b) => buttons.TryGetValue(b, out var s) ? s : default;

    internal static void EndFrame()
    {
        foreach (string b in buttons.Keys.ToList()) buttons[b] = (buttons[b].held, false, false);
    }

    public static bool GetButton(string b) => State(b).held;
    public static bool GetButtonDown(string b) => State(b).down;
    public static bool GetButtonUp(string b) => State(b).up;
    public static bool GetMouseButton(int i) => GetButton("Mouse" + i);
    public static bool GetMouseButtonDown(int i) => GetButtonDown("Mouse" + i);
    public static bool GetMouseButtonUp(int i) => GetButtonUp("Mouse" + i);
}

public static class Debug
{
    public static void Log(object message) { Console.WriteLine(message); }

    public static void LogError(object message) { Console.WriteLine("Error: " + message); }
}

public static class Application
{
    public static void OpenURL(string url) { Console.WriteLine("[browser] open " + url); }
}

public static class Resources
{
    static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

    // The host's side: puts an asset under its path.
    public static void Register(string path, Object asset) { assets[path] = asset; }

    public static Object Load(string path) => assets.TryGetValue(path, out Object a) ? a : null;
}

// Strings kept in a JSON file: $PLAYERPREFS_FILE, or ~/.local/share/ShootAndDunk/playerprefs.json.
// Each change is written at once.
public static class PlayerPrefs
{
    static Dictionary<string, string> prefs;

    static string FilePath
    {
        get
        {
            return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ShootAndDunk", "playerprefs.json");
        }
    }

    static Dictionary<string, string> Prefs
    {
        get
        {
            if (prefs == null)
                prefs = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
            return prefs;
        }
    }

    static void Save()
    {
        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
        File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs, new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping, WriteIndented = true }));
    }

    public static bool HasKey(string key) => Prefs.ContainsKey(key);

    public static string GetString(string key, string defaultValue = "") => Prefs.TryGetValue(key, out string v) ? v : defaultValue;

    public static void SetString(string key, string value)
    {
        Prefs[key] = value;
        Save();
    }

    public static void DeleteAll()
    {
        Prefs.Clear();
        Save();
    }
}
