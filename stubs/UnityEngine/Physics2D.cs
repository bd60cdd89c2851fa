// Stand-in of the Unity engine: 2D colliders and bodies, overlap messages and ray casts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Simulate moves bodies by velocity or MovePosition, tests each pair of enabled colliders for
    /// overlap and sends Enter, Stay and Exit messages by comparing with the last step's pairs.
    /// Unlike Unity, there is no gravity or mass, shapes ignore rotation, and a collider with no
    /// shape never overlaps anything or is hit by a ray.
    /// </summary>
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        internal Vector2 Center => transform.TransformPoint(offset);
        internal Rigidbody2D Body { get { for (var t = transform; t != null; t = t.mParent) { var b = t.gameObject.GetComponent<Rigidbody2D>(); if (b != null) return b; } return null; } }
        internal virtual bool Shape(out Vector2 center, out Vector2 half, out float radius) { center = Center; half = Vector2.zero; radius = -1; return false; }
        public Bounds bounds
        {
            get
            {
                Shape(out var c, out var h, out var r);
                return new Bounds(new Vector3(c.x, c.y, transform.position.z), r >= 0 ? new Vector3(2 * r, 2 * r, 0) : new Vector3(2 * h.x, 2 * h.y, 0));
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        /// <summary>
        /// The box stays axis-aligned whatever the transform's rotation, while Unity turns a
        /// BoxCollider2D with its transform.
        /// </summary>
        internal override bool Shape(out Vector2 center, out Vector2 half, out float radius)
        {
            Vector3 s = transform.lossyScale;
            center = Center; radius = -1;
            half = new Vector2(Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2);
            return true;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override bool Shape(out Vector2 center, out Vector2 half, out float r)
        {
            Vector3 s = transform.lossyScale;
            center = Center; half = Vector2.zero;
            r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            return true;
        }
    }

    /// <summary>
    /// Unlike Unity's, this collider has no shape, so it never touches anything or stops a ray, and
    /// its bounds have zero size.
    /// </summary>
    public class PolygonCollider2D : Collider2D { }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        internal Vector2? mMoveTo;
        public void MovePosition(Vector2 position) { mMoveTo = position; }
    }

    public struct ContactPoint2D
    {
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public ContactPoint2D[] contacts { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider?.transform;
    }

    public static class Physics2D
    {
        static Dictionary<(Collider2D, Collider2D), bool> sContacts = new Dictionary<(Collider2D, Collider2D), bool>();
        static HashSet<(int, int)> sIgnoreLayers = new HashSet<(int, int)>();
        internal static void Reset() { sContacts.Clear(); sIgnoreLayers.Clear(); }

        // the project's layer collision matrix
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            var key = (Math.Min(layer1, layer2), Math.Max(layer1, layer2));
            if (ignore) sIgnoreLayers.Add(key); else sIgnoreLayers.Remove(key);
        }

        static List<Collider2D> Colliders()
        {
            var l = new List<Collider2D>();
            foreach (var go in EngineLoop.sObjects)
                if (go.activeInHierarchy)
                    foreach (var c in go.mComponents) if (c is Collider2D col && col.mEnabled && !col.mDestroyed) l.Add(col);
            return l;
        }

        static Vector2 Closest(Collider2D c, Vector2 p)
        {
            c.Shape(out var center, out var half, out var r);
            if (r >= 0) { var d = p - center; return d.sqrMagnitude > r * r ? center + d.normalized * r : p; }
            return new Vector2(Mathf.Clamp(p.x, center.x - half.x, center.x + half.x), Mathf.Clamp(p.y, center.y - half.y, center.y + half.y));
        }
        static bool Overlap(Collider2D a, Collider2D b)
        {
            if (!a.Shape(out var ca, out var ha, out var ra) || !b.Shape(out var cb, out var hb, out var rb)) return false;
            if (ra < 0 && rb < 0) return Math.Abs(ca.x - cb.x) <= ha.x + hb.x && Math.Abs(ca.y - cb.y) <= ha.y + hb.y;
            if (ra >= 0 && rb >= 0) return (ca - cb).sqrMagnitude <= (ra + rb) * (ra + rb);
            return ra >= 0 ? (Closest(b, ca) - ca).sqrMagnitude <= ra * ra : (Closest(a, cb) - cb).sqrMagnitude <= rb * rb;
        }

        /// <summary>
        /// Positions are set directly with no contact response, so bodies that touch overlap and
        /// pass through each other, where Unity would separate them.
        /// </summary>
        internal static void Simulate()
        {
            foreach (var go in EngineLoop.sObjects.ToArray())
                foreach (var c in go.mComponents.ToArray())
                    if (c is Rigidbody2D rb && go.activeInHierarchy && !rb.mDestroyed && (rb.mMoveTo.HasValue || rb.velocity.sqrMagnitude > 0))
                    {
                        Vector3 p = rb.transform.position;
                        Vector2 to = rb.mMoveTo ?? (Vector2)p + rb.velocity * Time.fixedDeltaTime;
                        rb.mMoveTo = null;
                        rb.transform.position = new Vector3(to.x, to.y, p.z);
                    }
            var cols = Colliders();
            cols.Sort((x, y) => x.mId.CompareTo(y.mId));
            var bodies = cols.ConvertAll(x => x.Body);
            var now = new Dictionary<(Collider2D, Collider2D), bool>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    int li = cols[i].gameObject.layer, lj = cols[j].gameObject.layer;
                    if ((bodies[i] == null && bodies[j] == null) || bodies[i] == bodies[j] || sIgnoreLayers.Contains((Math.Min(li, lj), Math.Max(li, lj))) || !Overlap(cols[i], cols[j])) continue;
                    now[(cols[i], cols[j])] = cols[i].isTrigger || cols[j].isTrigger;
                }
            var old = sContacts;
            sContacts = now;
            foreach (var kv in now) Notify(kv.Key.Item1, kv.Key.Item2, kv.Value, old.ContainsKey(kv.Key) ? "Stay2D" : "Enter2D");
            foreach (var kv in old) if (!now.ContainsKey(kv.Key)) Notify(kv.Key.Item1, kv.Key.Item2, kv.Value, "Exit2D");
        }

        static void Notify(Collider2D a, Collider2D b, bool trigger, string phase)
        {
            Message(a, b, trigger, phase);
            Message(b, a, trigger, phase);
        }
        static void Message(Collider2D self, Collider2D other, bool trigger, string phase)
        {
            if (self.mDestroyed || other.mDestroyed) return;
            object arg = other;
            if (!trigger)
            {
                var p = Closest(other, self.Center);
                var n = (self.Center - p).normalized;
                if (n.sqrMagnitude == 0) n = (self.Center - other.Center).normalized;
                // Each collision carries one contact point, the nearest point on the other shape,
                // while Unity can report several.
                arg = new Collision2D { collider = other, contacts = new[] { new ContactPoint2D { point = p, normal = n } } };
            }
            foreach (var c in self.gameObject.mComponents.ToArray())
                if (c is MonoBehaviour mb && !mb.mDestroyed) EngineLoop.Send(mb, (trigger ? "OnTrigger" : "OnCollision") + phase, arg);
        }

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity)
        {
            var hits = new List<RaycastHit2D>();
            Vector2 d = direction.normalized;
            foreach (var c in Colliders())
            {
                if (!c.Shape(out var center, out var half, out var r)) continue;
                float t;
                if (r >= 0)
                {
                    Vector2 m = origin - center;
                    float bq = Vector2.Dot(m, d), cq = m.sqrMagnitude - r * r, disc = bq * bq - cq;
                    if (cq > 0 && bq > 0 || disc < 0) continue;
                    t = Math.Max(0, -bq - (float)Math.Sqrt(disc));
                }
                else
                {
                    float tmin = 0, tmax = float.PositiveInfinity;
                    if (!Slab(origin.x, d.x, center.x - half.x, center.x + half.x, ref tmin, ref tmax) ||
                        !Slab(origin.y, d.y, center.y - half.y, center.y + half.y, ref tmin, ref tmax)) continue;
                    t = tmin;
                }
                if (t <= distance) hits.Add(new RaycastHit2D { collider = c, point = origin + d * t, distance = t });
            }
            hits.Sort((x, y) => x.distance.CompareTo(y.distance));
            return hits.ToArray();
        }
        static bool Slab(float o, float d, float min, float max, ref float tmin, ref float tmax)
        {
            if (Math.Abs(d) < 1e-8f) return o >= min && o <= max;
            float t1 = (min - o) / d, t2 = (max - o) / d;
            tmin = Math.Max(tmin, Math.Min(t1, t2));
            tmax = Math.Min(tmax, Math.Max(t1, t2));
            return tmin <= tmax;
        }
    }
}
