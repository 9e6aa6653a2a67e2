// Stand-in for the Unity engine's physics (UnityEngine): colliders, trigger messages, raycasts, overlap queries; see README.
// Rules kept plain: bounds are axis-aligned (rotation ignored); a pair of overlapping enabled colliders where at least one
// is a trigger gets OnTriggerEnter/Stay/Exit each fixed step (no Rigidbody needed; Rigidbody.detectCollisions = false opts out);
// a pair whose object goes inactive or is destroyed is dropped without OnTriggerExit. Non-trigger collisions are not simulated.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        [Persist] bool enabledValue = true;
        [Persist] public bool isTrigger;
        public bool enabled { get { return enabledValue; } set { enabledValue = value; } }
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        internal bool Active { get { return enabledValue && !destroyed && gameObject.activeInHierarchy; } }

        // Called after the bounds were found to intersect (so boxes need no more checks).
        internal virtual bool Overlaps(Collider o) { return o is SphereCollider ? o.Overlaps(this) : true; }

        // Distance along the ray where it enters, or -1.
        internal virtual float RayHit(Ray r) { return Physics.RayBox(r, bounds); }

        internal virtual bool OverlapsSphere(Vector3 c, float radius)
        {
            Bounds b = bounds;
            Vector3 p = Vector3.Max(b.min, Vector3.Min(b.max, c));
            return (p - c).sqrMagnitude <= radius * radius;
        }
    }

    public class BoxCollider : Collider
    {
        [Persist] public Vector3 center;
        [Persist] public Vector3 size = Vector3.one;

        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.TransformPoint(center),
                    new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)));
            }
        }
    }

    public class SphereCollider : Collider
    {
        [Persist] public Vector3 center;
        [Persist] public float radius = 0.5f;

        internal float WorldRadius
        {
            get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); }
        }

        public override Bounds bounds
        {
            get { float r = WorldRadius; return new Bounds(transform.TransformPoint(center), new Vector3(r, r, r) * 2f); }
        }

        internal override bool Overlaps(Collider o)
        {
            return o.OverlapsSphere(bounds.center, WorldRadius);
        }

        internal override bool OverlapsSphere(Vector3 c, float r)
        {
            float sum = r + WorldRadius;
            return (bounds.center - c).sqrMagnitude <= sum * sum;
        }

        internal override float RayHit(Ray ray)
        {
            Vector3 oc = ray.origin - bounds.center;
            float r = WorldRadius, b = Vector3.Dot(oc, ray.direction), c = oc.sqrMagnitude - r * r;
            float disc = b * b - c;
            if (disc < 0f) return -1f;
            float t = -b - (float)Math.Sqrt(disc);
            // From inside the sphere the far root is used, so the ray hits where it leaves the
            // sphere. Unity's raycasts do not detect a collider that contains the ray's origin.
            if (t < 0f) t = -b + (float)Math.Sqrt(disc);
            return t < 0f ? -1f : t;
        }
    }

    public class Collider2D : Component
    {
        [Persist] bool enabledValue = true;
        [Persist] public bool isTrigger;
        public bool enabled { get { return enabledValue; } set { enabledValue = value; } }
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
        internal bool Active { get { return enabledValue && !destroyed && gameObject.activeInHierarchy; } }
    }

    public class BoxCollider2D : Collider2D
    {
        [Persist] public Vector2 offset;
        [Persist] public Vector2 size = Vector2.one;

        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.TransformPoint(new Vector3(offset.x, offset.y, 0f)),
                    new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0f));
            }
        }
    }

    public class Rigidbody : Component
    {
        [Persist] public bool detectCollisions = true;
        public float sleepVelocity;
    }

    /// <summary>
    /// A hit here carries only collider, point and distance. Unity's RaycastHit also gives normal,
    /// transform and other data.
    /// </summary>
    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;
        public const int AllLayers = -1;
        static readonly HashSet<long> pairs = new HashSet<long>();
        static readonly Dictionary<long, KeyValuePair<Component, Component>> pairObjects = new Dictionary<long, KeyValuePair<Component, Component>>();

        static List<Collider> Colliders(int layerMask)
        {
            List<Collider> list = new List<Collider>();
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
                foreach (Component c in go.components)
                {
                    Collider col = c as Collider;
                    if (col != null && col.Active) list.Add(col);
                }
            }
            return list;
        }

        static bool Detects(Component c)
        {
            Rigidbody rb = c.GetComponentInParent<Rigidbody>();
            return rb == null || rb.detectCollisions;
        }

        // One fixed step of trigger detection (3D and 2D).
        internal static void Simulate()
        {
            HashSet<long> now = new HashSet<long>();
            // Every layer takes part, so the layer collision matrix that Unity applies to trigger
            // pairs has no effect in this stub.
            List<Collider> cols = Colliders(AllLayers).FindAll(c => Detects(c));
            Bounds[] bs = cols.ConvertAll(c => c.bounds).ToArray();
            int[] order = new int[cols.Count];
            for (int i = 0; i < order.Length; i++) order[i] = i;
            Array.Sort(order, (x, y) => bs[x].min.x.CompareTo(bs[y].min.x));
            for (int oi = 0; oi < order.Length; oi++)
            {
                int i = order[oi];
                float maxX = bs[i].max.x;
                for (int oj = oi + 1; oj < order.Length && bs[order[oj]].min.x <= maxX; oj++)
                {
                    int j = order[oj];
                    Collider a = cols[Math.Min(i, j)], b = cols[Math.Max(i, j)];
                    if (!(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject || !bs[i].Intersects(bs[j])) continue;
                    if ((a is SphereCollider || b is SphereCollider) && !a.Overlaps(b)) continue;
                    now.Add(Key(a, b));
                }
            }
            List<Collider2D> cols2 = new List<Collider2D>();
            foreach (GameObject go in Engine.SceneObjects())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is Collider2D && ((Collider2D)c).Active) cols2.Add((Collider2D)c);
            for (int i = 0; i < cols2.Count; i++)
                for (int j = i + 1; j < cols2.Count; j++)
                {
                    Collider2D a = cols2[i], b = cols2[j];
                    if (!(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject) continue;
                    Bounds ba = a.bounds, bb = b.bounds;
                    if (ba.min.x <= bb.max.x && ba.max.x >= bb.min.x && ba.min.y <= bb.max.y && ba.max.y >= bb.min.y)
                        now.Add(Key(a, b));
                }

            foreach (long k in now)
            {
                KeyValuePair<Component, Component> p = pairObjects[k];
                string msg = pairs.Contains(k) ? "OnTriggerStay" : "OnTriggerEnter";
                Notify(p.Key, p.Value, msg);
            }
            foreach (long k in pairs)
            {
                if (now.Contains(k)) continue;
                KeyValuePair<Component, Component> p = pairObjects[k];
                if (p.Key.gameObject != null && p.Value.gameObject != null && Engine.IsLive(p.Key.gameObject) && Engine.IsLive(p.Value.gameObject)
                    && !p.Key.destroyed && !p.Value.destroyed)
                    Notify(p.Key, p.Value, "OnTriggerExit");
            }
            foreach (long k in new List<long>(pairObjects.Keys))
                if (!now.Contains(k)) pairObjects.Remove(k);
            pairs.Clear();
            pairs.UnionWith(now);
        }

        static long Key(Component a, Component b)
        {
            if (a.GetInstanceID() > b.GetInstanceID()) { Component t = a; a = b; b = t; }
            long k = ((long)a.GetInstanceID() << 32) | (uint)b.GetInstanceID();
            if (!pairObjects.ContainsKey(k)) pairObjects[k] = new KeyValuePair<Component, Component>(a, b);
            return k;
        }

        // Each side's object (and its Rigidbody's object, if elsewhere) hears about the other collider.
        static void Notify(Component a, Component b, string msg)
        {
            if (a is Collider2D) msg += "2D";
            Send(a, b, msg);
            Send(b, a, msg);
        }

        static void Send(Component self, Component other, string msg)
        {
            if (self.destroyed || other.destroyed) return;
            GameObject go = self.gameObject;
            Messages.Send(go, msg, other);
            Component rb = self.GetComponentInParent<Rigidbody>();
            if (rb != null && rb.gameObject != go) Messages.Send(rb.gameObject, msg, other);
        }

        // ---- queries ----
        internal static float RayBox(Ray r, Bounds b)
        {
            float tmin = 0f, tmax = float.MaxValue;
            Vector3 o = r.origin, d = r.direction, lo = b.min, hi = b.max;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) return -1f;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
                tmin = Math.Max(tmin, t1);
                tmax = Math.Min(tmax, t2);
                if (tmin > tmax) return -1f;
            }
            // A ray starting inside the box keeps tmin at 0, so it hits at distance 0. Unity's
            // raycasts do not detect colliders that contain the ray's origin.
            return tmin;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers); }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            RaycastHit[] hits = RaycastAll(ray, maxDistance, layerMask);
            hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
            return hits.Length > 0;
        }

        public static bool Raycast(Ray ray) { RaycastHit h; return Raycast(ray, out h); }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) { RaycastHit h; return Raycast(new Ray(origin, direction), out h, maxDistance); }

        public static RaycastHit[] RaycastAll(Ray ray) { return RaycastAll(ray, float.PositiveInfinity, DefaultRaycastLayers); }
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) { return RaycastAll(ray, maxDistance, DefaultRaycastLayers); }

        // Hits sorted by distance (nearest first).
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider c in Colliders(layerMask))
            {
                float t = c.RayHit(ray);
                if (t >= 0f && t <= maxDistance) hits.Add(new RaycastHit { collider = c, distance = t, point = ray.GetPoint(t) });
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius) { return OverlapSphere(position, radius, AllLayers); }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            return Colliders(layerMask).FindAll(c => c.OverlapsSphere(position, radius)).ToArray();
        }
    }
}
