// Stand-in for UnityEngine's physics queries: box and sphere colliders, Physics.CheckSphere and
// Physics.Raycast with layer masks over the colliders that exist. Rigidbody only holds its values.
using System;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Answers physics queries by geometry alone: Physics picks the enabled colliders whose layer
    /// bit is in the mask, and each box or sphere tests overlap or ray intersection itself. Raycast
    /// keeps the nearest hit within maxDistance.
    /// </summary>
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        internal abstract bool Overlaps(Vector3 point, float radius);
        internal abstract bool Intersect(Vector3 origin, Vector3 direction, out float distance, out Vector3 normal);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override bool Overlaps(Vector3 point, float radius)
        {
            Vector3 local = transform.InverseTransformPoint(point) - center, half = size * 0.5f;
            Vector3 clamped = new Vector3(Mathf.Clamp(local.x, -half.x, half.x), Mathf.Clamp(local.y, -half.y, half.y), Mathf.Clamp(local.z, -half.z, half.z));
            return Vector3.Distance(transform.TransformPoint(clamped + center), point) <= radius;
        }

        internal override bool Intersect(Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
        {
            // Slab test in the box's local space; local distances are scaled back to world units.
            Vector3 o = transform.InverseTransformPoint(origin) - center;
            Vector3 d = transform.InverseTransformPoint(origin + direction) - center - o;
            Vector3 half = size * 0.5f;
            float tMin = 0f, tMax = float.MaxValue;
            int axis = -1;
            distance = 0f; normal = Vector3.zero;
            for (int i = 0; i < 3; i++)
            {
                float oi = o[i], di = d[i], h = half[i];
                if (Mathf.Abs(di) < 1e-9f) { if (oi < -h || oi > h) return false; continue; }
                float t1 = (-h - oi) / di, t2 = (h - oi) / di;
                if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                if (t1 > tMin) { tMin = t1; axis = i; }
                tMax = Mathf.Min(tMax, t2);
                if (tMin > tMax) return false;
            }
            distance = tMin * direction.magnitude;
            if (axis >= 0) { Vector3 n = Vector3.zero; n[axis] = -Mathf.Sign(d[axis]); normal = transform.TransformDirection(n).normalized; }
            return true;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        private float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))); } }

        internal override bool Overlaps(Vector3 point, float r) { return Vector3.Distance(transform.TransformPoint(center), point) <= r + WorldRadius; }

        internal override bool Intersect(Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
        {
            Vector3 c = transform.TransformPoint(center), dir = direction.normalized, oc = origin - c;
            float b = Vector3.Dot(oc, dir), q = oc.sqrMagnitude - WorldRadius * WorldRadius, disc = b * b - q;
            distance = 0f; normal = Vector3.zero;
            if (disc < 0f) return false;
            float t = -b - Mathf.Sqrt(disc);
            if (t < 0f) t = q <= 0f ? 0f : -b + Mathf.Sqrt(disc);
            if (t < 0f) return false;
            distance = t;
            normal = (origin + dir * t - c).normalized;
            return true;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~4;

        private static Collider[] Candidates(int layerMask)
        {
            return Object.FindObjectsOfType<Collider>().Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0).ToArray();
        }

        public static bool CheckSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers)
        {
            return Candidates(layerMask).Any(c => c.Overlaps(position, radius));
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = new RaycastHit { distance = float.PositiveInfinity };
            bool any = false;
            // A ray that starts inside a box or sphere hits it here at distance 0, unlike Unity,
            // whose raycasts do not detect a collider that contains their origin.
            foreach (Collider c in Candidates(layerMask))
                if (c.Intersect(origin, direction, out float d, out Vector3 n) && d <= maxDistance && d < hitInfo.distance)
                {
                    any = true;
                    hitInfo = new RaycastHit { distance = d, normal = n, collider = c, point = origin + direction.normalized * d };
                }
            if (!any) hitInfo = new RaycastHit();
            return any;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(origin, direction, out RaycastHit hit, maxDistance, layerMask);
        }
    }

    /// <summary>
    /// No physics step uses these values, unlike Unity. AddForce changes velocity at once and
    /// divides Acceleration by mass, where Unity ignores mass for that mode. AddRelativeTorque
    /// ignores its mode and adds the torque to angularVelocity directly.
    /// </summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float maxAngularVelocity = 7f;
        public float mass = 1f;
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { velocity += mode == ForceMode.VelocityChange || mode == ForceMode.Impulse ? force / (mode == ForceMode.Impulse ? mass : 1f) : force * Time.fixedDeltaTime / mass; }
        public void MovePosition(Vector3 position) { transform.position = position; }
        public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { angularVelocity += transform.TransformDirection(torque); }
    }
}
