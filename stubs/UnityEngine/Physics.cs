// Stand-in for UnityEngine's physics queries: ray, sphere casts and overlaps against the colliders
// (sphere, box, mesh-as-bounds) of the active GameObjects in the loaded scenes.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; internal set; }
        /// <summary>
        /// Always the collider's own transform in this stub; in Unity the property gives the
        /// attached Rigidbody's transform when the collider has one, and the collider's only
        /// otherwise.
        /// </summary>
        public Transform transform => collider != null ? collider.transform : null;
    }

    public abstract class Collider : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private bool m_IsTrigger;
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public bool isTrigger { get => m_IsTrigger; set => m_IsTrigger = value; }
        public abstract Bounds bounds { get; }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            if (!Cast(ray.origin, ray.direction, 0f, out var d, out var n) || d > maxDistance) return false;
            hitInfo = new RaycastHit { point = ray.GetPoint(d), normal = n, distance = d, collider = this };
            return true;
        }

        /// <summary>
        /// Clamps to the axis-aligned world bounds, so a sphere or a rotated box gives a point on
        /// its bounding box. Unity returns the nearest point on the collider's actual shape, and
        /// the position itself when that position is inside.
        /// </summary>
        public Vector3 ClosestPoint(Vector3 position) => bounds.ClosestPoint(position);

        // Sweeps a sphere of the given radius (0 = a ray) along a normalized direction; a start inside does not hit.
        internal abstract bool Cast(Vector3 origin, Vector3 dir, float radius, out float distance, out Vector3 normal);
        internal abstract bool Overlaps(Vector3 point, float radius);
    }

    public class SphereCollider : Collider
    {
        [SerializeField] private Vector3 m_Center;
        [SerializeField] private float m_Radius = 0.5f;
        public Vector3 center { get => m_Center; set => m_Center = value; }
        public float radius { get => m_Radius; set => m_Radius = value; }

        private Vector3 WorldCenter => transform.TransformPoint(center);

        private float WorldRadius
        {
            get
            {
                var s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            }
        }

        public override Bounds bounds => new Bounds(WorldCenter, Vector3.one * (2f * WorldRadius));

        internal override bool Cast(Vector3 origin, Vector3 dir, float castRadius, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            Vector3 c = WorldCenter, oc = origin - c;
            float r = WorldRadius + castRadius, b = Vector3.Dot(oc, dir), q = oc.sqrMagnitude - r * r;
            if (q <= 0f) return false;
            float disc = b * b - q;
            if (disc < 0f || b > 0f) return false;
            distance = -b - (float)Math.Sqrt(disc);
            normal = (origin + dir * distance - c).normalized;
            return true;
        }

        internal override bool Overlaps(Vector3 point, float r) => (point - WorldCenter).magnitude <= WorldRadius + r;
    }

    public class BoxCollider : Collider
    {
        [SerializeField] private Vector3 m_Center;
        [SerializeField] private Vector3 m_Size = Vector3.one;
        public Vector3 center { get => m_Center; set => m_Center = value; }
        public Vector3 size { get => m_Size; set => m_Size = value; }

        protected virtual Bounds LocalBox => new Bounds(center, size);

        public override Bounds bounds
        {
            get
            {
                var lb = LocalBox;
                var b = new Bounds(transform.TransformPoint(lb.center), Vector3.zero);
                for (int i = 0; i < 8; i++)
                {
                    var e = lb.extents;
                    var corner = lb.center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z);
                    b.Encapsulate(transform.TransformPoint(corner));
                }
                return b;
            }
        }

        // The slab test in the box's own space; the sweep radius widens the box (exact on faces).
        internal override bool Cast(Vector3 origin, Vector3 dir, float castRadius, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            var lb = LocalBox;
            var s = transform.lossyScale;
            if (castRadius > 0f)
                lb.extents += new Vector3(castRadius / Math.Max(Math.Abs(s.x), 1e-6f), castRadius / Math.Max(Math.Abs(s.y), 1e-6f), castRadius / Math.Max(Math.Abs(s.z), 1e-6f));
            var lo = transform.InverseTransformPoint(origin);
            var ld = transform.InverseTransformPoint(origin + dir) - lo;
            if (lb.Contains(lo) || !lb.IntersectRay(new Ray(lo, ld), out float t)) return false;
            float len = ld.magnitude;
            if (len <= 0f) return false;
            var hit = lo + ld / len * t;
            distance = t / len;
            var rel = hit - lb.center;
            var e2 = lb.extents;
            int axis = 0;
            float best = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                float gap = e2[i] - Math.Abs(rel[i]);
                if (gap < best) { best = gap; axis = i; }
            }
            var ln = Vector3.zero;
            ln[axis] = Math.Sign(rel[axis]);
            normal = transform.TransformDirection(ln).normalized;
            return true;
        }

        internal override bool Overlaps(Vector3 point, float r)
        {
            var lb = LocalBox;
            var lp = transform.InverseTransformPoint(point);
            var closest = transform.TransformPoint(lb.ClosestPoint(lp));
            return (closest - point).magnitude <= r;
        }
    }

    // Hits the box around its mesh's bounds.
    public class MeshCollider : BoxCollider
    {
        [SerializeField] private Mesh m_Mesh;
        [SerializeField] private bool m_Convex;
        public Mesh sharedMesh { get => m_Mesh; set => m_Mesh = value; }
        public bool convex { get => m_Convex; set => m_Convex = value; }
        /// <summary>
        /// The flat box from the mesh's local bounds is used whether or not convex is set, and a
        /// null mesh gives a zero-size box. Unity's MeshCollider tests the mesh's triangles, or
        /// their convex hull when convex is set.
        /// </summary>
        protected override Bounds LocalBox => sharedMesh != null ? sharedMesh.bounds : new Bounds(Vector3.zero, Vector3.zero);
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 4;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = -1;
        public static bool queriesHitTriggers { get; set; } = true;
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);

        internal static IEnumerable<Collider> Colliders(SceneData only, int mask, QueryTriggerInteraction q)
        {
            bool triggers = q == QueryTriggerInteraction.Collide || q == QueryTriggerInteraction.UseGlobal && queriesHitTriggers;
            var scenes = only != null ? new[] { only } : SceneManager.AllLoaded.ToArray();
            foreach (var s in scenes)
                foreach (var root in s.roots.ToArray())
                    foreach (var g in GameObject.Walk(root, false))
                        if (((1 << g.layer) & mask) != 0)
                            foreach (var c in g._components)
                                if (c is Collider col && col.enabled && !col._destroyed && (triggers || !col.isTrigger)) yield return col;
        }

        internal static List<RaycastHit> CastAll(SceneData scene, Vector3 origin, Vector3 dir, float radius, float maxDistance, int mask, QueryTriggerInteraction q)
        {
            var hits = new List<RaycastHit>();
            dir = dir.normalized;
            if (dir == Vector3.zero) return hits;
            foreach (var c in Colliders(scene, mask, q))
                if (c.Cast(origin, dir, radius, out var d, out var n) && d <= maxDistance)
                {
                    var point = radius > 0f ? origin + dir * d - n * radius : origin + dir * d;
                    hits.Add(new RaycastHit { point = point, normal = n, distance = d, collider = c });
                }
            // Sorting puts hits nearest first, so RaycastAll returns them in distance order and
            // RaycastNonAlloc keeps the nearest when results is too short. Unity gives these
            // results in no set order.
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits;
        }

        internal static bool First(List<RaycastHit> hits, out RaycastHit hit)
        {
            hit = hits.Count > 0 ? hits[0] : default;
            return hits.Count > 0;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
            => CastAll(null, origin, direction, 0f, maxDistance, layerMask, q).Count > 0;

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
            => First(CastAll(null, origin, direction, 0f, maxDistance, layerMask, q), out hitInfo);

        public static bool Raycast(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
            => Raycast(ray.origin, ray.direction, maxDistance, layerMask, q);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
            => Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask, q);

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
            => CastAll(null, ray.origin, ray.direction, 0f, maxDistance, layerMask, q).ToArray();

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
            => CastAll(null, origin, direction, 0f, maxDistance, layerMask, q).ToArray();

        public static int RaycastNonAlloc(Ray ray, RaycastHit[] results, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
        {
            var hits = CastAll(null, ray.origin, ray.direction, 0f, maxDistance, layerMask, q);
            int n = Math.Min(hits.Count, results.Length);
            hits.CopyTo(0, results, 0, n);
            return n;
        }

        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
            => First(CastAll(null, ray.origin, ray.direction, radius, maxDistance, layerMask, q), out hitInfo);

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
            => First(CastAll(null, origin, direction, radius, maxDistance, layerMask, q), out hitInfo);

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
            => Colliders(null, layerMask, q).Where(c => c.Overlaps(position, radius)).ToArray();
    }

    public struct PhysicsScene
    {
        private readonly SceneData _scene;
        internal PhysicsScene(SceneData scene) { _scene = scene; }

        public bool IsValid() => _scene != null;

        public bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = Physics.DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
            => Physics.First(Physics.CastAll(_scene, origin, direction, 0f, maxDistance, layerMask, q), out hitInfo);

        public bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = Physics.DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
            => Physics.CastAll(_scene, origin, direction, 0f, maxDistance, layerMask, q).Count > 0;

        public bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = Physics.DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
            => Physics.First(Physics.CastAll(_scene, origin, direction, radius, maxDistance, layerMask, q), out hitInfo);
    }
}
