// Stand-in for Unity's engine (not Unity): plain 2D physics. Bodies move by their velocity (and
// gravity unless kinematic); boxes overlap as triggers; rays hit solid boxes. No collision response.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Rigidbody2D : Component
{
    public Vector2 velocity;
    public float gravityScale = 1f;
    public bool isKinematic;
}

public class Collider2D : Behaviour
{
    public bool isTrigger;

    public virtual Bounds bounds { get { return new Bounds { min = transform.position, max = transform.position }; } }

    public Rigidbody2D attachedRigidbody
    {
        get
        {
            for (Transform t = transform; t != null; t = t.parent)
                if (t.GetComponent<Rigidbody2D>() is Rigidbody2D rb && rb) return rb;
            return null;
        }
    }
}

public class BoxCollider2D : Collider2D
{
    public Vector2 offset;
    public Vector2 size = new Vector2(1f, 1f);

    public override Bounds bounds
    {
        get
        {
            Vector3 scale = transform.lossyScale;
            Vector3 center = transform.position + Vector3.Scale(offset, scale);
            Vector3 half = Vector3.Scale(size, scale) / 2f;
            half = new Vector3(System.Math.Abs(half.x), System.Math.Abs(half.y), 0f);
            return new Bounds { min = center - half, max = center + half };
        }
    }
}

public struct RaycastHit2D
{
    public Collider2D collider;
    public float distance;

    public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
}

public static class LayerMask
{
    static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Level" };

    public static int NameToLayer(string layerName) => System.Array.IndexOf(layers, layerName);
}

public static class Physics2D
{
    public static Vector2 gravity = new Vector2(0f, -9.81f);
    static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

    // Moves the bodies, then sends OnTriggerEnter2D to both objects of each pair of enabled
    // boxes, one a trigger and one on a body, that began to overlap.
    internal static void Step(float dt)
    {
        foreach (Rigidbody2D rb in Engine.Live<Rigidbody2D>())
        {
            if (!rb.isKinematic) rb.velocity = rb.velocity + gravity * (rb.gravityScale * dt);
            rb.transform.position += (Vector3)(rb.velocity * dt);
        }
        var cols = Engine.Live<Collider2D>().Where(c => c.enabled).ToList();
        var now = new HashSet<(Collider2D, Collider2D)>();
        for (int i = 0; i < cols.Count; i++)
            for (int j = i + 1; j < cols.Count; j++)
            {
                Collider2D a = cols[i], b = cols[j];
                if ((a.isTrigger || b.isTrigger) && (a.attachedRigidbody || b.attachedRigidbody) && a.bounds.Intersects(b.bounds))
                    now.Add((a, b));
            }
        var entered = now.Where(p => !touching.Contains(p)).ToList();
        touching = now;
        foreach (var (a, b) in entered)
        {
            if (!a || !b || !a.enabled || !b.enabled) continue;
            // Only OnTriggerEnter2D is sent; there is no OnTriggerStay2D or OnTriggerExit2D as in
            // Unity.
            a.SendMessage("OnTriggerEnter2D", b);
            b.SendMessage("OnTriggerEnter2D", a);
        }
    }

    // The nearest solid box on the mask along the ray, also one that the ray starts inside.
    public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
    {
        var best = new RaycastHit2D();
        // Triggers are never hit here, whereas Unity's raycast hits trigger colliders by default
        // unless queriesHitTriggers is turned off.
        foreach (Collider2D c in Engine.Live<Collider2D>().Where(c => c.enabled && !c.isTrigger && (layerMask & (1 << c.gameObject.layer)) != 0))
        {
            Bounds b = c.bounds;
            float near = 0f, far = best.collider != null ? best.distance : distance;
            if (Slab(origin.x, direction.x, b.min.x, b.max.x, ref near, ref far) && Slab(origin.y, direction.y, b.min.y, b.max.y, ref near, ref far))
                best = new RaycastHit2D { collider = c, distance = near };
        }
        return best;
    }

    static bool Slab(float o, float d, float min, float max, ref float near, ref float far)
    {
        if (System.Math.Abs(d) < 1e-6f) return o >= min && o <= max;
        float t1 = (min - o) / d, t2 = (max - o) / d;
        near = System.Math.Max(near, System.Math.Min(t1, t2));
        far = System.Math.Min(far, System.Math.Max(t1, t2));
        return near <= far;
    }
}
