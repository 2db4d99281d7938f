// A plain stand-in for the Unity engine, which cannot be had here: colliders as turned boxes, ray casts,
// overlaps and rigidbodies that move by their velocity (no gravity, no collisions).
using System;
using System.Linq;

namespace UnityEngine;

public abstract class Collider : Component
{
    public bool isTrigger, enabled = true;
    internal abstract Vector3 Center { get; }
    internal abstract Vector3 Extents { get; }

    Vector3 Local(Vector3 p) => Quaternion.Inverse(transform.rotation) * (p - transform.position) - Center;
    Vector3[] Axes() => new[] { transform.rotation * new Vector3(1, 0, 0), transform.rotation * Vector3.up, transform.forward };

    internal float DistanceTo(Vector3 p)
    {
        Vector3 l = Local(p), e = Extents;
        return new Vector3(Math.Max(Math.Abs(l.x) - e.x, 0), Math.Max(Math.Abs(l.y) - e.y, 0), Math.Max(Math.Abs(l.z) - e.z, 0)).magnitude;
    }

    // The distance along the ray to the box, by its slabs; a ray that starts inside does not hit it.
    internal bool Cast(Ray ray, out float distance, out Vector3 normal)
    {
        Vector3 o = Local(ray.origin), d = Quaternion.Inverse(transform.rotation) * ray.direction, e = Extents, n = Vector3.zero;
        float near = 0, far = float.PositiveInfinity;
        distance = 0;
        normal = n;
        if (DistanceTo(ray.origin) == 0) return false;
        for (int i = 0; i < 3; i++)
        {
            if (Math.Abs(d[i]) < 1e-9f)
            {
                if (Math.Abs(o[i]) > e[i]) return false;
                continue;
            }
            float a = (-e[i] - o[i]) / d[i], b = (e[i] - o[i]) / d[i];
            if (Math.Min(a, b) > near)
            {
                near = Math.Min(a, b);
                n = new Vector3(i == 0 ? 1 : 0, i == 1 ? 1 : 0, i == 2 ? 1 : 0) * -Math.Sign(d[i]);
            }
            far = Math.Min(far, Math.Max(a, b));
        }
        distance = near;
        normal = transform.rotation * n;
        return near <= far;
    }

    Vector3[] Corners()
    {
        Vector3 e = Extents;
        return Enumerable.Range(0, 8).Select(i => transform.position + transform.rotation *
            (Center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z))).ToArray();
    }

    // Two turned boxes overlap unless one of the 15 axes of separation parts them.
    internal bool Overlaps(Collider other)
    {
        Vector3[] a = Corners(), b = other.Corners();
        var axes = Axes().Concat(other.Axes()).Concat(Axes().SelectMany(u => other.Axes().Select(v => Vector3.Cross(u, v))));
        return axes.All(x => x.magnitude < 1e-6f ||
            Math.Max(a.Min(p => Vector3.Dot(p, x)), b.Min(p => Vector3.Dot(p, x))) <= Math.Min(a.Max(p => Vector3.Dot(p, x)), b.Max(p => Vector3.Dot(p, x))));
    }
}

public class BoxCollider : Collider
{
    public Vector3 center, size = new Vector3(1, 1, 1);
    internal override Vector3 Center => center;
    internal override Vector3 Extents => size / 2;
}

// Taken as its bounding box, upright along y.
public class CapsuleCollider : Collider
{
    public Vector3 center;
    public float radius = 0.5f, height = 2;
    internal override Vector3 Center => center;
    internal override Vector3 Extents => new Vector3(radius, Math.Max(height / 2, radius), radius);
}

public static class Physics
{
    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) =>
        Raycast(new Ray(origin, direction), out hitInfo, maxDistance, -1);

    // The nearest hit among the enabled colliders of active objects, triggers included.
    public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
    {
        hitInfo = new RaycastHit { distance = maxDistance };
        foreach (Collider c in Host.Colliders())
        {
            if ((layerMask & 1 << c.gameObject.layer) != 0 && c.Cast(ray, out float d, out Vector3 n) && d <= hitInfo.distance)
                hitInfo = new RaycastHit { point = ray.GetPoint(d), normal = n, distance = d, collider = c };
        }
        return hitInfo.collider != null;
    }

    public static Collider[] OverlapSphere(Vector3 position, float radius) =>
        Host.Colliders().Where(c => c.DistanceTo(position) <= radius).ToArray();
}

public enum ForceMode { Impulse }

public class Rigidbody : Component
{
    public Vector3 velocity;
    public bool isKinematic;

    public void AddForce(Vector3 force, ForceMode mode)
    {
        if (!isKinematic) velocity = velocity + force;
    }

    // Away from the point, lifted by upwardsModifier, and weaker with distance down to none at the radius.
    public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
    {
        float d = Vector3.Distance(transform.position, explosionPosition);
        if (d > explosionRadius) return;
        Vector3 away = (transform.position - explosionPosition + Vector3.up * upwardsModifier).normalized;
        AddForce(away * explosionForce * (1 - d / explosionRadius), mode);
    }
}
