// Stand-in for the Unity engine's Bounds (UnityEngine); see README.
namespace UnityEngine
{
    public struct Bounds
    {
        public Vector3 center;
        /// <summary>
        /// Unity exposes extents as a public property, but in this stub it stays private and can
        /// only be set through size.
        /// </summary>
        Vector3 _extents;

        public Bounds(Vector3 center, Vector3 size) { this.center = center; _extents = size * 0.5f; }

        public Vector3 size { get { return _extents * 2f; } set { _extents = value * 0.5f; } }
        public Vector3 min { get { return center - _extents; } }
        public Vector3 max { get { return center + _extents; } }

        public bool Contains(Vector3 p)
        {
            Vector3 lo = min, hi = max;
            return p.x >= lo.x && p.x <= hi.x && p.y >= lo.y && p.y <= hi.y && p.z >= lo.z && p.z <= hi.z;
        }

        public bool Intersects(Bounds b)
        {
            Vector3 lo = min, hi = max, blo = b.min, bhi = b.max;
            return lo.x <= bhi.x && hi.x >= blo.x && lo.y <= bhi.y && hi.y >= blo.y && lo.z <= bhi.z && hi.z >= blo.z;
        }

        public override string ToString() { return "Center: " + center + ", Extents: " + _extents; }
    }
}
