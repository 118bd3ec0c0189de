// A stand-in for the Unity engine: objects, components and the scene's hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

/// <summary>
/// Only ! treats a destroyed object as null here; == is not overloaded, so unlike in Unity a
/// destroyed object still compares unequal to null.
/// </summary>
public class Object
{
    public string name;
    internal bool destroyed;

    /// <summary>
    /// True for null or destroyed objects, as the engine's own test of an object is.
    /// </summary>
    public static bool operator !(Object obj) => (object)obj == null || obj.destroyed;

    /// <summary>
    /// Copies a prefab with its components and children into the scene, then wakes the copy.
    /// </summary>
    public static Object Instantiate(Object original)
    {
        // Only GameObjects can be copied here; unlike Unity, passing a component throws
        // InvalidCastException.
        GameObject copy = ((GameObject)original).Copy();
        Engine.Wake(copy.Tree().SelectMany(g => g.components));
        return copy;
    }

    /// <summary>
    /// The object leaves at the end of the frame.
    /// </summary>
    public static void Destroy(Object obj)
    {
        // Unlike Unity, which removes just a component when given one, passing a component here
        // throws InvalidCastException.
        Engine.doomed.Add((GameObject)obj);
    }

    public static Object FindObjectOfType(Type type)
    {
        return Engine.Components<Component>().FirstOrDefault(type.IsInstanceOfType);
    }
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public readonly Transform transform;
    internal readonly List<Component> components = new List<Component>();

    public GameObject(string name)
    {
        this.name = name;
        transform = new Transform { gameObject = this };
        components.Add(transform);
        Engine.roots.Add(transform);
    }

    /// <summary>
    /// A component added during play wakes at once; one added while a scene is built waits for
    /// the whole scene.
    /// </summary>
    public T AddComponent<T>() where T : Component, new()
    {
        T component = new T { gameObject = this };
        components.Add(component);
        if (!Engine.building)
            Engine.Wake(new[] { component });
        return component;
    }

    public T GetComponent<T>()
    {
        return components.OfType<T>().FirstOrDefault();
    }

    internal IEnumerable<GameObject> Tree()
    {
        return new[] { this }.Concat(transform.children.SelectMany(c => c.gameObject.Tree()));
    }

    internal GameObject Copy()
    {
        GameObject copy = new GameObject(name) { tag = tag };
        copy.transform.localPosition = transform.localPosition;
        copy.transform.localScale = transform.localScale;
        copy.transform.eulerAngles = transform.eulerAngles;
        foreach (Component c in components.Skip(1))
            copy.components.Add(c.Clone(copy));
        foreach (Transform child in transform.children)
            child.gameObject.Copy().transform.parent = copy.transform;
        return copy;
    }

    internal void Leave()
    {
        foreach (GameObject g in Tree().ToList())
        {
            g.destroyed = true;
            foreach (Component c in g.components)
            {
                c.destroyed = true;
                c.routines.Clear();
            }
        }
        Engine.Siblings(transform.parent).Remove(transform);
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;
    internal bool awake, started;
    internal List<Routine> routines = new List<Routine>();

    public T GetComponent<T>()
    {
        return gameObject.GetComponent<T>();
    }

    internal Component Clone(GameObject owner)
    {
        Component clone = (Component)MemberwiseClone();
        clone.gameObject = owner;
        clone.awake = clone.started = false;
        clone.routines = new List<Routine>();
        return clone;
    }

    public T GetComponentInChildren<T>()
    {
        return GetComponentsInChildren<T>().FirstOrDefault();
    }

    public T[] GetComponentsInChildren<T>()
    {
        return gameObject.Tree().SelectMany(g => g.components).OfType<T>().ToArray();
    }

    public T GetComponentInParent<T>()
    {
        for (Transform t = transform; t != null; t = t.parent)
        {
            T component = t.GetComponent<T>();
            if (component != null)
                return component;
        }
        return default;
    }

    /// <summary>
    /// Calls a message by its exact name, as the engine does, when the script has it.
    /// </summary>
    internal void Send(string message, params object[] args)
    {
        GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
    }
}

public class Behaviour : Component
{
    bool on = true;

    public bool enabled
    {
        get { return on; }
        // Turning a behaviour off sends nothing here, where Unity would call OnDisable.
        set
        {
            bool turnedOn = value && !on && awake;
            on = value;
            if (turnedOn)
                Send("OnEnable");
        }
    }
}

public class MonoBehaviour : Behaviour
{
    public void StartCoroutine(IEnumerator routine)
    {
        Routine r = new Routine { steps = routine };
        routines.Add(r);
        r.Step(routines);
    }

    public void StopAllCoroutines()
    {
        routines.Clear();
    }
}

/// <summary>
/// A running coroutine: it resumes once both its frame and its time have come.
/// </summary>
class Routine
{
    internal IEnumerator steps;
    int frame;
    double at;

    internal void Resume(List<Routine> owner)
    {
        if (owner.Contains(this) && Engine.frame >= frame && Engine.now >= at - 1e-9)
            Step(owner);
    }

    internal void Step(List<Routine> owner)
    {
        if (!steps.MoveNext())
        {
            owner.Remove(this);
            return;
        }
        frame = Engine.frame + 1;
        at = steps.Current is WaitForSeconds wait ? Engine.now + wait.seconds : 0;
    }
}

public class Transform : Component
{
    public Vector3 localPosition;
    public Vector3 localScale = new Vector3(1, 1, 1);
    public Vector3 eulerAngles;
    Transform parentTransform;
    internal readonly List<Transform> children = new List<Transform>();

    public Transform parent
    {
        get { return parentTransform; }
        // The local position is kept, so the world position shifts with the new parent, unlike
        // Unity, whose parent setter keeps the world position.
        set
        {
            Engine.Siblings(parentTransform).Remove(this);
            parentTransform = value;
            Engine.Siblings(value).Add(this);
        }
    }

    internal Vector2 lossyScale => parent == null
        ? (Vector2)localScale
        : new Vector2(localScale.x * parent.lossyScale.x, localScale.y * parent.lossyScale.y);

    /// <summary>
    /// The parent's position plus the local position scaled by the parents' scales.
    /// </summary>
    public Vector3 position
    {
        // Rotation is not applied, unlike Unity, where a parent's rotation turns the child's
        // offset.
        get
        {
            if (parent == null)
                return localPosition;
            Vector2 scale = parent.lossyScale;
            Vector3 origin = parent.position;
            return new Vector3(origin.x + localPosition.x * scale.x, origin.y + localPosition.y * scale.y, origin.z + localPosition.z);
        }
        set
        {
            if (parent == null)
            {
                localPosition = value;
                return;
            }
            Vector2 scale = parent.lossyScale;
            Vector3 origin = parent.position;
            localPosition = new Vector3((value.x - origin.x) / scale.x, (value.y - origin.y) / scale.y, value.z - origin.z);
        }
    }

    public Transform FindChild(string name)
    {
        return children.FirstOrDefault(c => c.gameObject.name == name);
    }
}
