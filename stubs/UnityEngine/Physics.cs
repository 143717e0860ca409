// Stand-in for Unity's engine (UnityEngine): colliders, Rigidbody, RaycastHit and Physics (raycasts and trigger enter by world AABBs).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool isTrigger;

        // World axis-aligned box around the collider.
        public Bounds bounds { get { return WorldBounds(); } }

        internal virtual Bounds WorldBounds() { return new Bounds(transform.position, Vector3.zero); }

        // Enclosing AABB of a box with half extents h (world units) rotated by q around c.
        internal static Bounds OrientedBounds(Vector3 c, Quaternion q, Vector3 h)
        {
            Vector3 ax = q * new Vector3(h.x, 0, 0), ay = q * new Vector3(0, h.y, 0), az = q * new Vector3(0, 0, h.z);
            Vector3 e = new Vector3(Mathf.Abs(ax.x) + Mathf.Abs(ay.x) + Mathf.Abs(az.x),
                                    Mathf.Abs(ax.y) + Mathf.Abs(ay.y) + Mathf.Abs(az.y),
                                    Mathf.Abs(ax.z) + Mathf.Abs(ay.z) + Mathf.Abs(az.z));
            return new Bounds(c, e * 2f);
        }

        internal static Vector3 AbsScale(Transform t)
        {
            Vector3 s = t.lossyScale;
            return new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override Bounds WorldBounds()
        {
            Vector3 s = AbsScale(transform);
            return OrientedBounds(transform.TransformPoint(center), transform.rotation,
                new Vector3(size.x * s.x, size.y * s.y, size.z * s.z) * 0.5f);
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;

        // Upright along the local y axis (Unity's default direction).
        internal override Bounds WorldBounds()
        {
            Vector3 s = AbsScale(transform);
            float r = radius * Mathf.Max(s.x, s.z);
            float half = Mathf.Max(height * s.y * 0.5f, r);
            return OrientedBounds(transform.TransformPoint(center), transform.rotation, new Vector3(r, half, r));
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal override Bounds WorldBounds()
        {
            Vector3 s = AbsScale(transform);
            float r = radius * Mathf.Max(s.x, Mathf.Max(s.y, s.z));
            return new Bounds(transform.TransformPoint(center), new Vector3(r, r, r) * 2f);
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        public bool freezeRotation;

        public void AddRelativeForce(float x, float y, float z) { AddRelativeForce(new Vector3(x, y, z)); }

        // A force over one physics step on a mass of 1: velocity changes by F * fixedDeltaTime.
        public void AddRelativeForce(Vector3 force)
        {
            if (isKinematic) return;
            velocity += transform.TransformDirection(force) * Time.fixedDeltaTime;
        }

        internal override void EngineFrame()
        {
            // Only the velocity moves the body, once each frame by deltaTime. There is no gravity
            // and no collision response, unlike a Unity Rigidbody, which falls under gravity by
            // default and is stopped by other colliders.
            if (!isKinematic) transform.position += velocity * Time.deltaTime;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

        /// <summary>
        /// Each collider is tested as its world axis-aligned box, so rotated boxes, spheres and
        /// capsules are hit at that box's faces and normals. Unity tests the collider's real shape.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (Collider c in FindColliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Bounds b = c.bounds;
                if (b.Contains(ray.origin)) continue;
                float d; Vector3 n;
                if (!HitBox(ray, b, out d, out n) || d > maxDistance) continue;
                if (found && d >= hitInfo.distance) continue;
                found = true;
                hitInfo = new RaycastHit { point = ray.GetPoint(d), normal = n, distance = d, collider = c };
            }
            return found;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
        }

        // Enabled colliders of active scene objects.
        static List<Collider> FindColliders()
        {
            List<Collider> list = new List<Collider>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
                if (c.enabled) list.Add(c);
            return list;
        }

        static float Axis(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }

        // Slab test of a ray against a box; distance to the entry face and that face's normal.
        static bool HitBox(Ray ray, Bounds b, out float dist, out Vector3 normal)
        {
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            dist = 0; normal = Vector3.zero;
            Vector3 mn = b.min, mx = b.max;
            for (int i = 0; i < 3; i++)
            {
                float o = Axis(ray.origin, i), d = Axis(ray.direction, i), lo = Axis(mn, i), hi = Axis(mx, i);
                if (Mathf.Abs(d) < 1e-9f)
                {
                    if (o < lo || o > hi) return false;
                    continue;
                }
                float t1 = (lo - o) / d, t2 = (hi - o) / d, sign = -1f;
                if (t1 > t2) { float t = t1; t1 = t2; t2 = t; sign = 1f; }
                if (t1 > tmin)
                {
                    tmin = t1;
                    normal = i == 0 ? new Vector3(sign, 0, 0) : i == 1 ? new Vector3(0, sign, 0) : new Vector3(0, 0, sign);
                }
                if (t2 < tmax) tmax = t2;
            }
            if (tmin > tmax || tmin < 0) return false;
            dist = tmin;
            return true;
        }

        static HashSet<(Collider, Collider)> overlapping = new HashSet<(Collider, Collider)>();

        // Once a frame: a pair (at least one a trigger, on different objects) that starts to overlap
        // sends OnTriggerEnter to both objects, each with the other's collider.
        internal static void StepTriggers()
        {
            List<Collider> all = FindColliders();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            List<(Collider, Collider)> entered = new List<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    // No Rigidbody is asked for here. In Unity a trigger pair sends OnTriggerEnter
                    // only when at least one of the two has a Rigidbody.
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if (a.gameObject == b.gameObject) continue;
                    if (!a.bounds.Intersects(b.bounds)) continue;
                    now.Add((a, b));
                    if (!overlapping.Contains((a, b)) && !overlapping.Contains((b, a))) entered.Add((a, b));
                }
            }
            overlapping = now;
            foreach ((Collider a, Collider b) in entered)
            {
                a.gameObject.SendMessage("OnTriggerEnter", b);
                b.gameObject.SendMessage("OnTriggerEnter", a);
            }
        }
    }
}
