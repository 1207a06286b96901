// Stands in for Unity's 2D physics (axis-aligned box colliders, casts, trigger messages, rigidbodies
// under gravity) and 3D Physics.Raycast, which hits the collider of Input.pointerObject.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public Vector2 offset;
        public bool isTrigger;
        internal virtual Vector2 Size => Vector2.zero;
        // World box: offset and size scaled by localScale and turned by the rotation, then axis-aligned.
        internal void Bounds(out Vector2 min, out Vector2 max)
        {
            var t = transform;
            Vector3 s = t.localScale;
            Quaternion r = t.rotation;
            Vector3 c = t.position + r * new Vector3(offset.x * s.x, offset.y * s.y, 0);
            Vector3 ax = r * new Vector3(Size.x * s.x / 2, 0, 0), ay = r * new Vector3(0, Size.y * s.y / 2, 0);
            var h = new Vector2(Math.Abs(ax.x) + Math.Abs(ay.x), Math.Abs(ax.y) + Math.Abs(ay.y));
            min = (Vector2)c - h;
            max = (Vector2)c + h;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Vector2 Size => size;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public float distance;
        public Transform transform => collider != null ? collider.transform : null;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public static Vector2 gravity = new Vector2(0, -9.81f);
        internal static Dictionary<long, (Collider2D a, Collider2D b)> pairs = new Dictionary<long, (Collider2D, Collider2D)>();

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
            => First(Cast(origin, direction, distance, Vector2.zero, 0, layerMask));
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
            => Cast(origin, direction, distance, Vector2.zero, 0, layerMask).ToArray();
        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
            => First(Cast(origin, direction, distance, Vector2.zero, radius, layerMask));
        /// <summary>
        /// The angle argument is ignored, so the box is always swept unturned. Unity turns it by
        /// angle degrees.
        /// </summary>
        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
            => First(Cast(origin, direction, distance, size / 2, 0, layerMask));

        static RaycastHit2D First(List<RaycastHit2D> l) => l.Count > 0 ? l[0] : default;

        static bool Live(Collider2D c) => !c.destroyed && c.on && c.go.live;

        // Sweeps a box (half extents h) or circle (radius r) from o along dir; hits sorted by distance, then nearer z.
        static List<RaycastHit2D> Cast(Vector2 o, Vector2 dir, float dist, Vector2 h, float r, int mask)
        {
            dir = dir.normalized;
            var hits = new List<RaycastHit2D>();
            foreach (var c in Engine.colliders)
            {
                if (!Live(c) || (mask & 1 << c.go.layer) == 0) continue;
                c.Bounds(out var min, out var max);
                min -= h; max += h;
                float t = Math.Min(Slab(o, dir, min - new Vector2(r, 0), max + new Vector2(r, 0)), Slab(o, dir, min - new Vector2(0, r), max + new Vector2(0, r)));
                if (r > 0)
                    foreach (var k in new[] { min, max, new Vector2(min.x, max.y), new Vector2(max.x, min.y) }) t = Math.Min(t, Circle(o, dir, k, r));
                if (t <= dist && t < float.PositiveInfinity) hits.Add(new RaycastHit2D { collider = c, distance = t, point = o + dir * t });
            }
            hits.Sort((a, b) => a.distance != b.distance ? a.distance.CompareTo(b.distance) : a.transform.position.z.CompareTo(b.transform.position.z));
            return hits;
        }

        static float Slab(Vector2 o, Vector2 d, Vector2 min, Vector2 max)
        {
            float t0 = 0, t1 = float.PositiveInfinity;
            for (int i = 0; i < 2; i++)
            {
                float oi = i == 0 ? o.x : o.y, di = i == 0 ? d.x : d.y, lo = i == 0 ? min.x : min.y, hi = i == 0 ? max.x : max.y;
                if (Math.Abs(di) < 1e-9f) { if (oi < lo || oi > hi) return float.PositiveInfinity; continue; }
                float a = (lo - oi) / di, b = (hi - oi) / di;
                t0 = Math.Max(t0, Math.Min(a, b));
                t1 = Math.Min(t1, Math.Max(a, b));
                if (t0 > t1) return float.PositiveInfinity;
            }
            return t0;
        }

        static float Circle(Vector2 o, Vector2 d, Vector2 c, float r)
        {
            Vector2 m = o - c;
            float mm = m.x * m.x + m.y * m.y - r * r, b = m.x * d.x + m.y * d.y, disc = b * b - mm;
            if (mm <= 0) return 0;
            return b > 0 || disc < 0 || d == Vector2.zero ? float.PositiveInfinity : -b - (float)Math.Sqrt(disc);
        }

        // One physics step: bodies fall and move, then trigger Enter/Stay/Exit go to both objects.
        internal static void Step(float dt)
        {
            foreach (var rb in Engine.bodies)
            {
                if (rb.destroyed || !rb.go.live) continue;
                // Bodies only fall and move. No Rigidbody2D is stopped or pushed by another
                // collider, as Unity's solid colliders would do.
                rb.velocity += gravity * rb.gravityScale * dt;
                rb.transform.position += (Vector3)(rb.velocity * dt);
            }
            var box = Engine.colliders.FindAll(Live).ConvertAll(c => { c.Bounds(out var mn, out var mx); return (c, mn, mx); });
            box.Sort((p, q) => p.mn.x.CompareTo(q.mn.x));
            var now = new Dictionary<long, (Collider2D, Collider2D)>();
            for (int i = 0; i < box.Count; i++)
            {
                var (a, amn, amx) = box[i];
                for (int j = i + 1; j < box.Count && box[j].mn.x < amx.x; j++)
                {
                    var (b, bmn, bmx) = box[j];
                    // Any two overlapping live colliders count when one of them is a trigger, with
                    // no Rigidbody2D needed. Unity sends trigger messages only when at least one
                    // side has a Rigidbody2D.
                    if ((a.isTrigger || b.isTrigger) && amn.x < bmx.x && amn.y < bmx.y && bmn.y < amx.y)
                        now[a.id < b.id ? (long)a.id << 32 | (uint)b.id : (long)b.id << 32 | (uint)a.id] = (a, b);
                }
            }
            var before = pairs;
            pairs = now;
            foreach (var p in now) Trigger(p.Value, before.ContainsKey(p.Key) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            foreach (var p in before) if (!now.ContainsKey(p.Key)) Trigger(p.Value, "OnTriggerExit2D");
        }

        static void Trigger((Collider2D a, Collider2D b) p, string message)
        {
            Engine.Send(p.a.go, message, p.b, false);
            Engine.Send(p.b.go, message, p.a, false);
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider { }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            // The ray is ignored. The hit is the object held in Input.pointerObject, if it is
            // live, on a raycast layer and has an enabled Collider. Unity instead tests the ray
            // against the colliders in the scene.
            var go = Input.pointerObject;
            var c = go != null && go.live && (Physics2D.DefaultRaycastLayers & 1 << go.layer) != 0 ? go.GetComponent<Collider>() : null;
            hitInfo = c != null && c.enabled ? new RaycastHit { collider = c } : default;
            return hitInfo.collider != null;
        }
    }
}
