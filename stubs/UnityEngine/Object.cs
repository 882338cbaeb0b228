// Stand-in for the Unity engine, which can't be had here: its objects, components and messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    public string name;
    internal bool destroyed;

    public static implicit operator bool(Object o) => o != null && !o.destroyed;

    /// <summary>
    /// The copy, with copies of the components and children, is live and at once gets Awake and OnEnable.
    /// </summary>
    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
    {
        GameObject copy = Clone((GameObject)original, original.name + "(Clone)", null);
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        Engine.Enable(copy);
        return copy;
    }

    public static T Instantiate<T>(T original) where T : Object
    {
        Transform from = ((GameObject)(Object)original).transform;
        return (T)Instantiate(original, from.position, from.rotation);
    }

    static GameObject Clone(GameObject original, string name, Transform parent)
    {
        GameObject copy = new GameObject(name) { tag = original.tag, activeSelf = original.activeSelf };
        copy.transform.SetParent(parent);
        copy.transform.localPosition = original.transform.localPosition;
        copy.transform.localRotation = original.transform.localRotation;
        // The Transform comes first, and the copy has its own.
        foreach (Component component in original.components.Skip(1))
        {
            // This is a shallow copy: fields that point at the original's own children or
            // components still point there. Unity instead remaps references inside the copied
            // hierarchy.
            Component clone = (Component)component.MemberwiseClone();
            clone.gameObject = copy;
            copy.components.Add(clone);
        }
        foreach (Transform child in original.transform)
        {
            Clone(child.gameObject, child.gameObject.name, copy.transform);
        }
        return copy;
    }

    /// <summary>
    /// The object goes, with its children, at the end of the frame.
    /// </summary>
    public static void Destroy(Object target)
    {
        ((GameObject)target).dying = true;
        // Only a GameObject can be passed here, because a component fails the cast. In Unity,
        // Destroy on a component removes just that component.
        Engine.doomed.Add((GameObject)target);
    }

    public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public readonly Transform transform;
    internal bool activeSelf = true;
    internal bool dying;
    internal bool kept;
    internal readonly List<Component> components = new List<Component>();

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Engine.roots.Add(this);
    }

    public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    internal bool alive => !dying && !destroyed && (transform.parent == null ? Engine.roots.Contains(this) : transform.parent.gameObject.alive);

    public bool CompareTag(string tag) => this.tag == tag;

    /// <summary>
    /// Deactivating sends no OnDisable in this stub, unlike Unity.
    /// </summary>
    public void SetActive(bool value)
    {
        bool was = activeInHierarchy;
        activeSelf = value;
        if (!was && activeInHierarchy && alive)
        {
            Engine.Enable(this);
        }
    }

    public T AddComponent<T>() where T : Component, new()
    {
        // The new component's Awake and OnEnable wait for the next Engine.Step, whereas Unity
        // calls them during AddComponent on an active object.
        T component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

    public T GetComponentInChildren<T>() where T : Component => Engine.Tree(this).Select(g => g.GetComponent<T>()).FirstOrDefault(c => c);

    /// <summary>
    /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
    /// </summary>
    public static GameObject FindGameObjectWithTag(string tag) => Engine.Live().FirstOrDefault(g => g.CompareTag(tag));
}

public class Component : Object
{
    public GameObject gameObject;

    public Transform transform => gameObject.transform;

    public bool CompareTag(string tag) => gameObject.CompareTag(tag);

    public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
}

public class Behaviour : Component
{
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
    internal bool awoken;
    internal bool started;

    public static void print(object message) => Console.WriteLine(message);

    /// <summary>
    /// The named method runs to its first yield now, then on in the frame step.
    /// </summary>
    public void StartCoroutine(string methodName) => Engine.Resume(this, (IEnumerator)Method(methodName).Invoke(this, null));

    MethodInfo Method(string name) => GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

    /// <summary>
    /// Calls the script's method of that name, private too, while enabled on an active live object.
    /// </summary>
    internal void Send(string message, params object[] args)
    {
        if (enabled && gameObject.activeInHierarchy && gameObject.alive)
        {
            Method(message)?.Invoke(this, args);
        }
    }
}

/// <summary>
/// Position and rotation (about z alone) are kept relative to the parent.
/// </summary>
public class Transform : Component, IEnumerable
{
    internal Transform parent;
    internal readonly List<Transform> children = new List<Transform>();
    internal Vector3 localPosition;
    internal Quaternion localRotation;

    public Vector3 position
    {
        get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
        set => localPosition = parent == null ? value : Quaternion.Euler(0, 0, -parent.rotation.z) * (value - parent.position);
    }

    public Quaternion rotation
    {
        get => parent == null ? localRotation : parent.rotation * localRotation;
        set => localRotation = parent == null ? value : Quaternion.Euler(0, 0, -parent.rotation.z) * value;
    }

    public Vector3 up => rotation * new Vector3(0, 1);

    /// <summary>
    /// The world position and rotation stay.
    /// </summary>
    public void SetParent(Transform parent)
    {
        Vector3 position = this.position;
        Quaternion rotation = this.rotation;
        Engine.roots.Remove(gameObject);
        this.parent?.children.Remove(this);
        this.parent = parent;
        if (parent == null)
        {
            Engine.roots.Add(gameObject);
        }
        else
        {
            parent.children.Add(this);
        }
        this.position = position;
        this.rotation = rotation;
    }

    public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
}
