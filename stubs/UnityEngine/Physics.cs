// Stand-in for UnityEngine's 3D physics: Rigidbody, colliders, collision messages and raycasts (plain, no solver).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Impulse = 1,
        VelocityChange = 2,
        Acceleration = 5
    }

    public struct LayerMask
    {
        private int _mask;

        public int value
        {
            get => _mask;
            set => _mask = value;
        }

        public static implicit operator int(LayerMask mask)
        {
            return mask._mask;
        }

        public static implicit operator LayerMask(int value)
        {
            return new LayerMask { _mask = value };
        }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public Vector3 relativeVelocity { get; internal set; }
        public GameObject gameObject => collider != null ? collider.gameObject : null;
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        /// <summary>
        /// The distance along the ray (direction normalized) at which it enters the collider, if it does.
        /// </summary>
        internal virtual bool Intersect(Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            return false;
        }

        internal static float MaxScale(Transform transform)
        {
            float scale = 1f;
            for (var t = transform; t != null; t = t.parent)
            {
                scale *= Mathf.Max(Mathf.Abs(t.localScale.x), Mathf.Abs(t.localScale.y), Mathf.Abs(t.localScale.z));
            }
            return scale;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public Vector3 size { get; set; } = Vector3.one;

        internal override bool Intersect(Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            var localOrigin = transform.InverseTransformPoint(origin) - center;
            var localDirection = transform.InverseTransformPoint(origin + direction) - transform.InverseTransformPoint(origin);
            var half = size * 0.5f;
            float enter = float.NegativeInfinity;
            float exit = float.PositiveInfinity;
            int axis = -1;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(localDirection[i]) < 1e-8f)
                {
                    if (Mathf.Abs(localOrigin[i]) > half[i])
                    {
                        return false;
                    }
                    continue;
                }
                float t0 = (-half[i] - localOrigin[i]) / localDirection[i];
                float t1 = (half[i] - localOrigin[i]) / localDirection[i];
                if (t0 > t1)
                {
                    (t0, t1) = (t1, t0);
                }
                if (t0 > enter)
                {
                    enter = t0;
                    axis = i;
                }
                exit = Mathf.Min(exit, t1);
            }
            if (axis < 0 || enter > exit || enter < 0f)
            {
                return false;
            }
            var localNormal = Vector3.zero;
            localNormal[axis] = localDirection[axis] > 0 ? -1f : 1f;
            normal = transform.TransformDirection(localNormal);
            distance = enter;
            return true;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public float radius { get; set; } = 0.5f;

        internal override bool Intersect(Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            var worldCenter = transform.TransformPoint(center);
            float worldRadius = radius * MaxScale(transform);
            var offset = origin - worldCenter;
            float b = Vector3.Dot(offset, direction);
            float c = offset.sqrMagnitude - worldRadius * worldRadius;
            float discriminant = b * b - c;
            if (c <= 0f || discriminant < 0f)
            {
                return false;
            }
            distance = -b - Mathf.Sqrt(discriminant);
            if (distance < 0f)
            {
                return false;
            }
            normal = (origin + direction * distance - worldCenter).normalized;
            return true;
        }
    }

    public class Rigidbody : Component
    {
        public float mass { get; set; } = 1f;
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
        }

        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
        {
        }

        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
        }
    }

    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        /// <summary>
        /// Casts against the enabled colliders of active objects on the masked layers; the nearest hit wins.
        /// A ray that starts inside a collider does not hit it.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            var dir = direction.normalized;
            bool found = false;
            foreach (var collider in Engine.Components.OfType<Collider>())
            {
                if (!collider.IsAlive || !collider.enabled || !collider.gameObject.activeInHierarchy
                    || ((1 << collider.gameObject.layer) & layerMask) == 0)
                {
                    continue;
                }
                if (collider.Intersect(origin, dir, out float distance, out var normal) && distance <= maxDistance
                    && (!found || distance < hitInfo.distance))
                {
                    found = true;
                    hitInfo = new RaycastHit { point = origin + dir * distance, normal = normal, distance = distance, collider = collider };
                }
            }
            return found;
        }

        internal static void Simulate(float step)
        {
        }

        internal static void Reset()
        {
            gravity = new Vector3(0f, -9.81f, 0f);
        }
    }
}
