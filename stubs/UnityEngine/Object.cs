// A plain stand-in for the Unity engine, which cannot be had here: objects, components and behaviours.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    internal bool destroyed;
    public virtual string name { get; set; }

    public static implicit operator bool(Object o) => o != null && !o.destroyed;

    public static void Destroy(Object obj, float t = 0f) => Host.destroyAt.Add((obj, Host.time + t));

    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
    {
        // Only a GameObject can be passed, and its children are not copied, while Unity also
        // clones a component's object with its whole hierarchy and returns the matching component.
        GameObject g = ((GameObject)(Object)original).Clone();
        g.transform.position = position;
        g.transform.rotation = rotation;
        return g as T;
    }

    public static T FindObjectOfType<T>() where T : Component => Host.All<T>().FirstOrDefault(c => c.gameObject.activeInHierarchy);
}

public class GameObject : Object
{
    internal readonly List<Component> components = new();
    public string tag = "Untagged";
    public int layer;
    public bool activeSelf { get; private set; } = true;
    public Transform transform { get; }

    public GameObject(string name = "GameObject")
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Host.scene.Add(this);
    }

    public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
    /// <summary>
    /// Only flips the flag; Unity also calls OnEnable or OnDisable on the behaviours.
    /// </summary>
    public void SetActive(bool value) => activeSelf = value;
    public bool CompareTag(string t) => tag == t;
    public T AddComponent<T>() where T : Component, new() => (T)Add(new T());
    public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

    /// <summary>
    /// Inactive children are included here, where Unity leaves them out by default.
    /// </summary>
    public T[] GetComponentsInChildren<T>() where T : Component =>
        components.OfType<T>().Concat(transform.children.SelectMany(t => t.gameObject.GetComponentsInChildren<T>())).ToArray();

    /// <summary>
    /// Awake runs at once even on an inactive object, where Unity waits until the object becomes
    /// active.
    /// </summary>
    internal Component Add(Component c)
    {
        c.gameObject = this;
        components.Add(c);
        (c as MonoBehaviour)?.Call("Awake");
        return c;
    }

    internal GameObject Clone()
    {
        GameObject g = new GameObject(name + "(Clone)") { tag = tag, layer = layer, activeSelf = activeSelf };
        foreach (Component c in components.Where(c => !(c is Transform))) g.Add(c.Copy());
        return g;
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public override string name { get => gameObject.name; set => gameObject.name = value; }
    public string tag { get => gameObject.tag; set => gameObject.tag = value; }
    public bool CompareTag(string t) => gameObject.CompareTag(t);
    public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    public T[] GetComponentsInChildren<T>() where T : Component => gameObject.GetComponentsInChildren<T>();

    internal Component Copy()
    {
        Component c = (Component)MemberwiseClone();
        if (c is MonoBehaviour m) m.started = false;
        return c;
    }
}

public class Behaviour : Component
{
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
    internal bool started;

    public static void print(object message) => Console.Error.WriteLine(message);

    public void StartCoroutine(string methodName) => Host.Resume(this, (IEnumerator)Call(methodName));

    internal object Call(string method, params object[] args) =>
        GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
}

public class Transform : Component
{
    Transform p;
    internal readonly List<Transform> children = new();
    public Vector3 localPosition;
    public Quaternion localRotation = Quaternion.identity;

    // Like Unity's, setting the parent keeps the world position and rotation.
    public Transform parent
    {
        get => p;
        set
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            p?.children.Remove(this);
            p = value;
            p?.children.Add(this);
            position = pos;
            rotation = rot;
        }
    }

    public Vector3 position
    {
        get => p == null ? localPosition : p.position + p.rotation * localPosition;
        set => localPosition = p == null ? value : Quaternion.Inverse(p.rotation) * (value - p.position);
    }

    public Quaternion rotation
    {
        get => p == null ? localRotation : p.rotation * localRotation;
        set => localRotation = p == null ? value : Quaternion.Inverse(p.rotation) * value;
    }

    public Vector3 forward => rotation * Vector3.forward;

    public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);
}
