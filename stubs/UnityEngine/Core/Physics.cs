// Stand-in for the Unity engine: colliders, Rigidbody, and Physics/Physics2D queries against the colliders of active objects.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Only UseGlobal exists in this stub; Unity also defines Ignore and Collide.
    /// </summary>
    public enum QueryTriggerInteraction
    {
        UseGlobal
    }

    /// <summary>
    /// Unity also has Acceleration and VelocityChange, which are missing here; AddForce treats
    /// every mode other than Force like Impulse.
    /// </summary>
    public enum ForceMode
    {
        Force = 0,
        Impulse = 1
    }

    public partial struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
        public Transform transform => collider != null ? collider.transform : null;
    }

    public partial struct RaycastHit2D
    {
        public Vector2 point { get; set; }
        public Vector2 normal { get; set; }
        public float distance { get; set; }
        public Collider2D collider { get; set; }
        public Transform transform => collider != null ? collider.transform : null;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public partial class Collider : Component
    {
        public bool enabled { get; set; } = true;

        /// <summary>
        /// A collider with no shape code of its own, such as MeshCollider, reports zero-size bounds
        /// at its transform's position, whereas Unity gives the world box around the collider's
        /// shape.
        /// </summary>
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);

        // The first entry of the ray into the collider; a ray that starts inside does not hit it.
        internal virtual bool Cast(Ray ray, float maxDistance, out RaycastHit hit)
        {
            hit = default;
            return false;
        }

        internal bool Hit(Ray ray, float t, Vector3 normal, float maxDistance, out RaycastHit hit)
        {
            hit = new RaycastHit { point = ray.GetPoint(t), normal = normal.normalized, distance = t, collider = this };
            return t >= 0 && t <= maxDistance;
        }

        internal static float MaxAbs(Vector3 v) => Math.Max(Math.Abs(v.x), Math.Max(Math.Abs(v.y), Math.Abs(v.z)));

        internal static bool RaySphere(Ray ray, Vector3 c, float r, out float t)
        {
            Vector3 oc = ray.origin - c;
            float b = Vector3.Dot(oc, ray.direction);
            float cc = oc.sqrMagnitude - r * r;
            float disc = b * b - cc;
            t = disc < 0 || cc < 0 ? -1 : -b - (float)Math.Sqrt(disc);
            return t >= 0;
        }
    }

    public partial class BoxCollider : Collider
    {
        public Vector3 center { get; set; }

        public Vector3 size { get; set; } = Vector3.one;

        public override Bounds bounds
        {
            get
            {
                Vector3 h = size * 0.5f;
                Bounds b = new Bounds(transform.TransformPoint(center), Vector3.zero);
                for (int i = 0; i < 8; i++)
                {
                    b.Encapsulate(transform.TransformPoint(center + new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z)));
                }
                return b;
            }
        }

        internal override bool Cast(Ray ray, float maxDistance, out RaycastHit hit)
        {
            hit = default;
            Vector3 o = transform.InverseTransformPoint(ray.origin);
            Vector3 d = transform.InverseTransformVector(ray.direction);
            Vector3 h = new Vector3(Math.Abs(size.x), Math.Abs(size.y), Math.Abs(size.z)) * 0.5f;
            float enter = float.NegativeInfinity;
            float exit = float.PositiveInfinity;
            int axis = 0;
            for (int i = 0; i < 3; i++)
            {
                float lo = center[i] - h[i];
                float hi = center[i] + h[i];
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < lo || o[i] > hi)
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (lo - o[i]) / d[i];
                float t2 = (hi - o[i]) / d[i];
                if (Math.Min(t1, t2) > enter)
                {
                    enter = Math.Min(t1, t2);
                    axis = i;
                }
                exit = Math.Min(exit, Math.Max(t1, t2));
            }
            if (enter < 0 || exit < enter)
            {
                return false;
            }
            Vector3 n = Vector3.zero;
            n[axis] = d[axis] > 0 ? -1 : 1;
            Vector3 s = transform.lossyScale;
            return Hit(ray, enter, transform.rotation * new Vector3(n.x / s.x, n.y / s.y, n.z / s.z), maxDistance, out hit);
        }
    }

    public partial class SphereCollider : Collider
    {
        public Vector3 center { get; set; }

        public float radius { get; set; } = 0.5f;

        private float WorldRadius => radius * MaxAbs(transform.lossyScale);

        public override Bounds bounds => new Bounds(transform.TransformPoint(center), Vector3.one * (2 * WorldRadius));

        internal override bool Cast(Ray ray, float maxDistance, out RaycastHit hit)
        {
            Vector3 c = transform.TransformPoint(center);
            hit = default;
            return RaySphere(ray, c, WorldRadius, out float t) && Hit(ray, t, ray.GetPoint(t) - c, maxDistance, out hit);
        }
    }

    public partial class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }

        public float radius { get; set; } = 0.5f;

        public float height { get; set; } = 2f;

        public int direction { get; set; } = 1;

        private void World(out Vector3 p1, out Vector3 p2, out float r)
        {
            Vector3 axis = Vector3.zero;
            axis[direction] = 1;
            float half = Math.Max(0, height / 2 - radius);
            p1 = transform.TransformPoint(center - axis * half);
            p2 = transform.TransformPoint(center + axis * half);
            Vector3 s = transform.lossyScale;
            s[direction] = 0;
            r = radius * MaxAbs(s);
        }

        public override Bounds bounds
        {
            get
            {
                World(out Vector3 p1, out Vector3 p2, out float r);
                Bounds b = new Bounds(p1, Vector3.one * 2 * r);
                b.Encapsulate(new Bounds(p2, Vector3.one * 2 * r));
                return b;
            }
        }

        internal override bool Cast(Ray ray, float maxDistance, out RaycastHit hit)
        {
            hit = default;
            World(out Vector3 p1, out Vector3 p2, out float r);
            Vector3 ba = p2 - p1;
            Vector3 oa = ray.origin - p1;
            float baba = Vector3.Dot(ba, ba);
            float along = baba > 0 ? Mathf.Clamp01(Vector3.Dot(oa, ba) / baba) : 0;
            if ((ray.origin - (p1 + ba * along)).sqrMagnitude < r * r)
            {
                return false;
            }
            float best = float.PositiveInfinity;
            Vector3 normal = Vector3.zero;
            float bard = Vector3.Dot(ba, ray.direction);
            float baoa = Vector3.Dot(ba, oa);
            float a = baba - bard * bard;
            float b = baba * Vector3.Dot(ray.direction, oa) - baoa * bard;
            float c = baba * oa.sqrMagnitude - baoa * baoa - r * r * baba;
            float h = b * b - a * c;
            if (h >= 0 && a > 1e-9f)
            {
                float t = (-b - (float)Math.Sqrt(h)) / a;
                float y = baoa + t * bard;
                if (t >= 0 && y > 0 && y < baba)
                {
                    best = t;
                    normal = oa + ray.direction * t - ba * (y / baba);
                }
            }
            foreach (Vector3 p in new[] { p1, p2 })
            {
                if (RaySphere(ray, p, r, out float ts) && ts < best)
                {
                    best = ts;
                    normal = ray.GetPoint(ts) - p;
                }
            }
            return !float.IsPositiveInfinity(best) && Hit(ray, best, normal, maxDistance, out hit);
        }
    }

    // No mesh is kept, so rays pass through it.
    public partial class MeshCollider : Collider
    {
    }

    public partial class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public float drag { get; set; }
        public float mass { get; set; } = 1f;

        public Vector3 position
        {
            get => transform.position;
            set => transform.position = value;
        }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            velocity += force * ((mode == ForceMode.Force ? Time.fixedDeltaTime : 1f) / mass);
        }

        // One physics step: no gravity and no collision response, only velocity and drag.
        internal void Step(float dt)
        {
            position += velocity * dt;
            velocity *= Math.Max(0f, 1f - drag * dt);
        }
    }

    public static partial class Physics
    {
        public const int DefaultRaycastLayers = -5;
        
        internal static IEnumerable<T> Live<T>() where T : Component
        {
            foreach (GameObject go in Engine.ObjectList)
            {
                if (go.activeInHierarchy)
                {
                    foreach (Component c in go._components)
                    {
                        if (c is T t && !c._destroyed)
                        {
                            yield return t;
                        }
                    }
                }
            }
        }

        private static RaycastHit[] Cast(Ray ray, float maxDistance, int layerMask)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider c in Live<Collider>())
            {
                if (c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && c.Cast(ray, maxDistance, out RaycastHit hit))
                {
                    hits.Add(hit);
                }
            }
            // Hits come back sorted nearest first, whereas Unity leaves the order of RaycastAll
            // results undefined.
            return hits.OrderBy(h => h.distance).ToArray();
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            // queryTriggerInteraction is never read, so every enabled collider on a matching layer
            // is tested, whereas Unity can leave triggers out.
            RaycastHit[] hits = Cast(ray, maxDistance, layerMask);
            hitInfo = hits.FirstOrDefault();
            return hits.Length > 0;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Cast(ray, maxDistance, layerMask);
        }

        internal static void Step(float dt)
        {
            foreach (Rigidbody body in Live<Rigidbody>().ToList())
            {
                body.Step(dt);
            }
        }
    }

    public partial class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }

        public Bounds bounds
        {
            get
            {
                float z = transform.position.z;
                if (Circle(out Vector2 c, out float r))
                {
                    return new Bounds(new Vector3(c.x, c.y, z), new Vector3(2 * r, 2 * r, 0));
                }
                Vector2[] poly = WorldPolygon();
                Bounds b = new Bounds(new Vector3(poly[0].x, poly[0].y, z), Vector3.zero);
                foreach (Vector2 p in poly)
                {
                    b.Encapsulate(new Vector3(p.x, p.y, z));
                }
                return b;
            }
        }

        internal virtual bool Circle(out Vector2 center, out float radius)
        {
            center = transform.TransformPoint(offset);
            radius = 0;
            return false;
        }

        internal virtual bool Closed => true;

        internal virtual Vector2[] LocalPolygon() => new[] { offset };

        internal Vector2[] WorldPolygon() => LocalPolygon().Select(p => (Vector2)transform.TransformPoint(p)).ToArray();
    }

    public partial class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        internal override Vector2[] LocalPolygon()
        {
            Vector2 h = size * 0.5f;
            return new[] { offset + new Vector2(-h.x, -h.y), offset + new Vector2(h.x, -h.y), offset + new Vector2(h.x, h.y), offset + new Vector2(-h.x, h.y) };
        }
    }

    public partial class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        internal override bool Circle(out Vector2 center, out float r)
        {
            center = transform.TransformPoint(offset);
            Vector3 s = transform.lossyScale;
            r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            return true;
        }
    }

    public partial class PolygonCollider2D : Collider2D
    {
        public Vector2[] points { get; set; } = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };

        internal override Vector2[] LocalPolygon() => points.Select(p => p + offset).ToArray();
    }

    public partial class EdgeCollider2D : Collider2D
    {
        public Vector2[] points { get; set; } = { new Vector2(-0.5f, 0), new Vector2(0.5f, 0) };

        internal override bool Closed => false;

        internal override Vector2[] LocalPolygon() => points.Select(p => p + offset).ToArray();
    }

    public static partial class Physics2D
    {
        public const int DefaultRaycastLayers = -5;
        
        private static IEnumerable<Collider2D> Candidates(int layerMask, float minDepth, float maxDepth)
        {
            return Physics.Live<Collider2D>().Where(c => c.isActiveAndEnabled && (layerMask & (1 << c.gameObject.layer)) != 0
                && c.transform.position.z >= minDepth && c.transform.position.z <= maxDepth);
        }

        private static float Cross(Vector2 a, Vector2 b) => a.x * b.y - a.y * b.x;

        private static bool Inside(Vector2[] poly, Vector2 p)
        {
            bool inside = false;
            for (int i = 0, j = poly.Length - 1; i < poly.Length; j = i++)
            {
                if ((poly[i].y > p.y) != (poly[j].y > p.y) && p.x < (poly[j].x - poly[i].x) * (p.y - poly[i].y) / (poly[j].y - poly[i].y) + poly[i].x)
                {
                    inside = !inside;
                }
            }
            return inside;
        }

        private static float SegmentDistance(Vector2 p, Vector2 a, Vector2 b)
        {
            Vector2 ab = b - a;
            float t = ab.sqrMagnitude > 0 ? Mathf.Clamp01(Vector2.Dot(p - a, ab) / ab.sqrMagnitude) : 0;
            return (p - (a + ab * t)).magnitude;
        }

        // Distance along the ray to the collider, 0 when the ray starts inside it.
        private static bool Cast(Collider2D c, Vector2 o, Vector2 d, out float t, out Vector2 normal)
        {
            t = float.PositiveInfinity;
            normal = Vector2.zero;
            if (c.Circle(out Vector2 center, out float r))
            {
                Vector2 oc = o - center;
                float b = Vector2.Dot(oc, d);
                float cc = oc.sqrMagnitude - r * r;
                if (cc <= 0)
                {
                    t = 0;
                    normal = -d;
                    return true;
                }
                float disc = b * b - cc;
                if (disc < 0 || -b - (float)Math.Sqrt(disc) < 0)
                {
                    return false;
                }
                t = -b - (float)Math.Sqrt(disc);
                normal = (o + d * t - center).normalized;
                return true;
            }
            Vector2[] poly = c.WorldPolygon();
            if (c.Closed && Inside(poly, o))
            {
                t = 0;
                normal = -d;
                return true;
            }
            for (int i = 0; i < poly.Length - (c.Closed ? 0 : 1); i++)
            {
                Vector2 a = poly[i];
                Vector2 e = poly[(i + 1) % poly.Length] - a;
                float den = Cross(d, e);
                if (Math.Abs(den) < 1e-9f)
                {
                    continue;
                }
                float s = Cross(a - o, e) / den;
                float u = Cross(a - o, d) / den;
                if (s >= 0 && u >= 0 && u <= 1 && s < t)
                {
                    t = s;
                    normal = new Vector2(-e.y, e.x).normalized;
                    if (Vector2.Dot(normal, d) > 0)
                    {
                        normal = -normal;
                    }
                }
            }
            return !float.IsPositiveInfinity(t);
        }

        /// <summary>
        /// This RaycastAll is private, whereas Unity's Physics2D.RaycastAll is public, so code
        /// outside this class can reach only Raycast and OverlapCircleAll.
        /// </summary>
        private static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, float minDepth = Mathf.NegativeInfinity, float maxDepth = Mathf.Infinity)
        {
            Vector2 d = direction.normalized;
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            foreach (Collider2D c in Candidates(layerMask, minDepth, maxDepth))
            {
                if (Cast(c, origin, d, out float t, out Vector2 n) && t <= distance)
                {
                    hits.Add(new RaycastHit2D { point = origin + d * t, normal = n, distance = t, collider = c });
                }
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, float minDepth = Mathf.NegativeInfinity, float maxDepth = Mathf.Infinity)
        {
            return RaycastAll(origin, direction, distance, layerMask, minDepth, maxDepth).FirstOrDefault();
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers, float minDepth = Mathf.NegativeInfinity, float maxDepth = Mathf.Infinity)
        {
            return Candidates(layerMask, minDepth, maxDepth).Where(c =>
            {
                if (c.Circle(out Vector2 center, out float r))
                {
                    return (center - point).magnitude <= r + radius;
                }
                Vector2[] poly = c.WorldPolygon();
                if (c.Closed && Inside(poly, point))
                {
                    return true;
                }
                for (int i = 0; i < poly.Length - (c.Closed ? 0 : 1); i++)
                {
                    if (SegmentDistance(point, poly[i], poly[(i + 1) % poly.Length]) <= radius)
                    {
                        return true;
                    }
                }
                return false;
            }).ToArray();
        }
    }
}
