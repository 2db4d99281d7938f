// A plain stand-in for the Unity engine, which cannot be had here: the host's side, which steps frames
// as the engine's loop would and clears the scene between runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public static class Host
{
    public static readonly List<GameObject> scene = new();
    internal static double time;
    internal static readonly List<(Object obj, double at)> destroyAt = new();
    static List<(MonoBehaviour owner, IEnumerator routine, double wake)> routines = new();

    public static void Run(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds * 60); i++) Step(1 / 60f);
    }

    // One frame: Start, Update, the coroutines whose wait has passed, LateUpdate, then rigidbodies,
    // triggers and the objects whose Destroy time has come.
    public static void Step(float deltaTime)
    {
        Time.deltaTime = deltaTime;
        time += deltaTime;
        Each("Start");
        Each("Update");
        var waiting = routines;
        routines = new();
        foreach (var r in waiting)
        {
            if (r.wake > time + 1e-6) routines.Add(r);
            else if (r.owner && r.owner.gameObject.activeInHierarchy) Resume(r.owner, r.routine);
        }
        Each("LateUpdate");
        foreach (Rigidbody rb in All<Rigidbody>().Where(rb => !rb.isKinematic && rb.gameObject.activeInHierarchy))
            rb.transform.position = rb.transform.position + rb.velocity * deltaTime;
        foreach (Collider t in Colliders().Where(c => c.isTrigger))
            foreach (Collider c in Colliders().Where(c => c.gameObject != t.gameObject && t.Overlaps(c)))
                foreach (MonoBehaviour b in t.gameObject.components.OfType<MonoBehaviour>().ToList()) b.Call("OnTriggerStay", c);
        foreach (var d in destroyAt.Where(d => d.at <= time + 1e-6).ToList())
        {
            destroyAt.Remove(d);
            Remove(d.obj);
        }
        Input.EndFrame();
    }

    public static void Clear()
    {
        scene.Clear();
        routines.Clear();
        destroyAt.Clear();
        time = 0;
        Input.Clear();
    }

    // Runs a coroutine up to its next yield.
    internal static void Resume(MonoBehaviour owner, IEnumerator routine)
    {
        if (routine.MoveNext()) routines.Add((owner, routine, time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
    }

    internal static List<T> All<T>() where T : Component => scene.SelectMany(g => g.components.OfType<T>()).ToList();

    internal static IEnumerable<Collider> Colliders() => All<Collider>().Where(c => c.enabled && c.gameObject.activeInHierarchy);

    // Start runs once, before a behaviour's first Update; Update and LateUpdate only after it.
    static void Each(string method)
    {
        foreach (MonoBehaviour b in All<MonoBehaviour>())
        {
            if (!b || !b.enabled || !b.gameObject.activeInHierarchy || (method == "Start" ? b.started : !b.started)) continue;
            b.started = true;
            b.Call(method);
        }
    }

    static void Remove(Object obj)
    {
        obj.destroyed = true;
        if (obj is Component c) c.gameObject.components.Remove(c);
        if (!(obj is GameObject g)) return;
        scene.Remove(g);
        g.components.ForEach(k => k.destroyed = true);
        foreach (Transform child in g.transform.children.ToList()) Remove(child.gameObject);
    }
}
