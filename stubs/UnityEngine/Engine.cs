// A stand-in for the Unity engine: the player loop, its clock and input, and the host's calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine;

/// <summary>
/// What the host drives: it gives the scene builders, loads the first scene and runs frames.
/// </summary>
public static class Engine
{
    /// <summary>
    /// Builds the scene of a level index with new GameObjects; LoadLevel calls it.
    /// </summary>
    public static Action<int> levels;
    public static int level;
    public static bool quit;
    internal static int frame;
    internal static double now => frame * (double)Time.deltaTime;
    internal static bool building;
    internal static int pending = -1;
    internal static readonly List<Transform> roots = new List<Transform>();
    internal static readonly List<GameObject> doomed = new List<GameObject>();
    static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

    /// <summary>
    /// Keeps a GameObject built for copying out of the scene.
    /// </summary>
    public static GameObject Prefab(GameObject prefab)
    {
        roots.Remove(prefab.transform);
        return prefab;
    }

    /// <summary>
    /// Replaces the whole scene with the one built for index, then wakes all of it.
    /// </summary>
    public static void Load(int index)
    {
        foreach (Transform root in roots.ToList())
            root.gameObject.Leave();
        touching.Clear();
        doomed.Clear();
        pending = -1;
        level = index;
        building = true;
        levels(index);
        building = false;
        Wake(Components<Component>());
    }

    public static void Frame()
    {
        frame++;
        foreach (MonoBehaviour s in Components<MonoBehaviour>())
        {
            if (s.enabled && !s.started)
            {
                s.started = true;
                s.Send("Start");
            }
        }
        Physics();
        foreach (MonoBehaviour s in Components<MonoBehaviour>())
            if (s.enabled && s.started)
                s.Send("Update");
        foreach (MonoBehaviour s in Components<MonoBehaviour>())
            foreach (Routine r in s.routines.ToList())
                r.Resume(s.routines);
        foreach (MonoBehaviour s in Components<MonoBehaviour>())
            if (s.enabled && s.started)
                s.Send("OnGUI");
        foreach (GameObject g in doomed.ToList())
            g.Leave();
        doomed.Clear();
        Input.EndFrame();
        if (pending >= 0)
            Load(pending);
    }

    /// <summary>
    /// Bodies fall and move; two colliders whose boxes begin to overlap tell both objects' scripts.
    /// </summary>
    static void Physics()
    {
        foreach (Rigidbody2D body in Components<Rigidbody2D>())
        {
            if (body.isKinematic)
                continue;
            body.velocity.y -= 9.81f * body.gravityScale * Time.deltaTime;
            body.transform.position = (Vector2)body.transform.position + body.velocity * Time.deltaTime;
        }
        List<BoxCollider2D> colliders = Components<BoxCollider2D>().Where(c => c.enabled).ToList();
        HashSet<(BoxCollider2D, BoxCollider2D)> overlaps = new HashSet<(BoxCollider2D, BoxCollider2D)>();
        for (int i = 0; i < colliders.Count; i++)
            for (int j = i + 1; j < colliders.Count; j++)
                if (colliders[i].gameObject != colliders[j].gameObject && colliders[i].Overlaps(colliders[j]))
                    overlaps.Add((colliders[i], colliders[j]));
        List<(BoxCollider2D, BoxCollider2D)> entered = overlaps.Where(p => !touching.Contains(p) && !touching.Contains((p.Item2, p.Item1))).ToList();
        touching = overlaps;
        foreach ((BoxCollider2D a, BoxCollider2D b) in entered.Concat(entered.Select(p => (p.Item2, p.Item1))).ToList())
            foreach (MonoBehaviour s in a.gameObject.components.OfType<MonoBehaviour>().ToList())
                s.Send("OnTriggerEnter2D", b);
    }

    internal static List<Transform> Siblings(Transform parent)
    {
        return parent == null ? roots : parent.children;
    }

    internal static IEnumerable<GameObject> All()
    {
        return roots.ToList().SelectMany(t => t.gameObject.Tree());
    }

    internal static List<T> Components<T>()
    {
        return All().SelectMany(g => g.components).OfType<T>().ToList();
    }

    /// <summary>
    /// Awake runs on all the scripts first, then OnEnable on the enabled ones.
    /// </summary>
    internal static void Wake(IEnumerable<Component> components)
    {
        List<MonoBehaviour> scripts = components.OfType<MonoBehaviour>().ToList();
        foreach (MonoBehaviour s in scripts)
        {
            s.awake = true;
            s.Send("Awake");
        }
        foreach (MonoBehaviour s in scripts)
            if (s.enabled)
                s.Send("OnEnable");
    }
}

public static class Time
{
    public static float time => (float)Engine.now;
    public static float deltaTime => 1 / 60f;
}

public static class AudioSettings
{
    public static double dspTime => Engine.now;
}

public class WaitForSeconds
{
    internal readonly float seconds;

    public WaitForSeconds(float seconds)
    {
        this.seconds = seconds;
    }
}

public enum KeyCode
{
    Escape
}

/// <summary>
/// What is held and the axis values are set by the host for the frames to come.
/// </summary>
public static class Input
{
    static readonly HashSet<string> held = new HashSet<string>();
    static readonly HashSet<string> heldBefore = new HashSet<string>();
    static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

    /// <summary>
    /// Holds "mouse" (the left button), a key such as "Escape", or sets an axis as "NAME=VALUE".
    /// </summary>
    public static void Hold(params string[] inputs)
    {
        held.Clear();
        axes.Clear();
        foreach (string input in inputs)
        {
            string[] axis = input.Split('=');
            if (axis.Length == 2)
                axes[axis[0].Trim()] = float.Parse(axis[1], CultureInfo.InvariantCulture);
            else
                held.Add(input.Trim());
        }
    }

    internal static void EndFrame()
    {
        heldBefore.Clear();
        heldBefore.UnionWith(held);
    }

    public static float GetAxis(string axisName)
    {
        return axes.GetValueOrDefault(axisName);
    }

    public static bool GetMouseButton(int button)
    {
        return held.Contains("mouse");
    }

    /// <summary>
    /// True on the frame after the last one that held it.
    /// </summary>
    public static bool GetMouseButtonUp(int button)
    {
        return Released("mouse");
    }

    public static bool GetKeyUp(KeyCode key)
    {
        return Released(key.ToString());
    }

    static bool Released(string name)
    {
        return heldBefore.Contains(name) && !held.Contains(name);
    }
}

public static class Application
{
    /// <summary>
    /// The level replaces the scene at the end of the frame.
    /// </summary>
    public static void LoadLevel(int index)
    {
        Engine.pending = index;
    }

    public static void Quit()
    {
        Engine.quit = true;
    }
}

public static class Debug
{
    public static void Log(object message)
    {
        Console.WriteLine(message);
    }

    public static void LogError(object message)
    {
        Console.WriteLine(message);
    }
}

public class Camera : Behaviour
{
    public float orthographicSize = 5;

    public static Camera main => (Camera)Object.FindObjectOfType(typeof(Camera));
}

/// <summary>
/// There is no renderer: a trigger changes nothing.
/// </summary>
public class Animator : Behaviour
{
    public void SetTrigger(string name)
    {
    }
}
