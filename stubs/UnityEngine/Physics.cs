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
        /// <summary>
        /// This stub always gives the other collider's own object. Unity gives the other
        /// Rigidbody's object when the other collider has one.
        /// </summary>
        public GameObject gameObject => collider != null ? collider.gameObject : null;
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        /// <summary>
        /// The Rigidbody on this object or its nearest parent, which the collider moves with.
        /// </summary>
        internal Rigidbody Body
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                {
                    var body = t.GetComponent<Rigidbody>();
                    if (body != null)
                    {
                        return body;
                    }
                }
                return null;
            }
        }

        internal bool Live => IsAlive && enabled && gameObject.activeInHierarchy;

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

        /// <summary>
        /// The eight world corners; bit 0 of the index picks +x, bit 1 +y, bit 2 +z.
        /// </summary>
        internal Vector3[] Corners()
        {
            var half = size * 0.5f;
            var corners = new Vector3[8];
            for (int i = 0; i < 8; i++)
            {
                var offset = new Vector3((i & 1) == 0 ? -half.x : half.x, (i & 2) == 0 ? -half.y : half.y, (i & 4) == 0 ? -half.z : half.z);
                corners[i] = transform.TransformPoint(center + offset);
            }
            return corners;
        }

        /// <summary>
        /// The point of the box nearest to the given point (the point itself when inside).
        /// </summary>
        internal Vector3 ClosestPoint(Vector3 point)
        {
            var local = transform.InverseTransformPoint(point) - center;
            var half = size * 0.5f;
            var clamped = new Vector3(Mathf.Clamp(local.x, -half.x, half.x), Mathf.Clamp(local.y, -half.y, half.y), Mathf.Clamp(local.z, -half.z, half.z));
            return transform.TransformPoint(clamped + center);
        }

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

        internal Vector3 WorldCenter => transform.TransformPoint(center);

        internal float WorldRadius => radius * MaxScale(transform);

        internal override bool Intersect(Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            var worldCenter = WorldCenter;
            float worldRadius = WorldRadius;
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
        private Vector3 _acceleration;
        private Vector3 _velocityChange;
        private Vector3 _angularAcceleration;
        private Vector3 _angularVelocityChange;

        public float mass { get; set; } = 1f;
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }

        /// <summary>
        /// Takes effect at the next simulation step; Force and Impulse are divided by the mass.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            Accumulate(force, mode, ref _acceleration, ref _velocityChange);
        }

        /// <summary>
        /// The force pushes the body and turns it around its position (the plain centre of mass).
        /// </summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
        {
            AddForce(force, mode);
            AddTorque(Vector3.Cross(position - transform.position, force), mode);
        }

        /// <summary>
        /// Plain inertia: the body turns as a unit body of its mass.
        /// </summary>
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            Accumulate(torque, mode, ref _angularAcceleration, ref _angularVelocityChange);
        }

        private void Accumulate(Vector3 value, ForceMode mode, ref Vector3 acceleration, ref Vector3 change)
        {
            switch (mode)
            {
                case ForceMode.Force:
                    acceleration += value / mass;
                    break;
                case ForceMode.Acceleration:
                    acceleration += value;
                    break;
                case ForceMode.Impulse:
                    change += value / mass;
                    break;
                default:
                    change += value;
                    break;
            }
        }

        /// <summary>
        /// One step: the added forces and gravity change the velocities, which then move and turn the
        /// transform. A kinematic body drops its forces and is not moved.
        /// </summary>
        internal void Integrate(float step)
        {
            if (!isKinematic)
            {
                var acceleration = useGravity ? _acceleration + Physics.gravity : _acceleration;
                velocity += acceleration * step + _velocityChange;
                // Angular velocity is never damped or capped here. A Unity Rigidbody slows its
                // spin by its angularDrag (0.05 by default) and limits it to maxAngularVelocity (7
                // by default).
                angularVelocity += _angularAcceleration * step + _angularVelocityChange;
                transform.position += velocity * step;
                float angle = angularVelocity.magnitude * step * Mathf.Rad2Deg;
                if (angle > 0f)
                {
                    transform.rotation = Quaternion.AngleAxis(angle, angularVelocity) * transform.rotation;
                }
            }
            _acceleration = _velocityChange = _angularAcceleration = _angularVelocityChange = Vector3.zero;
        }
    }

    public static class Physics
    {
        private static readonly Dictionary<(Collider, Collider), bool> _contacts = new Dictionary<(Collider, Collider), bool>();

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
                if (!collider.Live || ((1 << collider.gameObject.layer) & layerMask) == 0)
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

        /// <summary>
        /// One fixed step: moves the bodies, then checks overlaps and sends OnTrigger* messages (a trigger,
        /// and a Rigidbody on either side) and OnCollision* messages (a non-kinematic Rigidbody on either
        /// side) for the contacts that begin, go on and end. Nothing pushes colliders apart.
        /// </summary>
        internal static void Simulate(float step)
        {
            foreach (var body in Engine.Components.OfType<Rigidbody>().Where(b => b.IsAlive && b.gameObject.activeInHierarchy).ToList())
            {
                body.Integrate(step);
            }
            var colliders = Engine.Components.OfType<Collider>().Where(c => c.Live).ToList();
            var touching = new Dictionary<(Collider, Collider), bool>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var a = colliders[i];
                    var b = colliders[j];
                    var bodyA = a.Body;
                    var bodyB = b.Body;
                    bool trigger = a.isTrigger || b.isTrigger;
                    bool reported = trigger ? bodyA != null || bodyB != null : IsDynamic(bodyA) || IsDynamic(bodyB);
                    if (reported && !(bodyA != null && bodyA == bodyB) && Overlaps(a, b))
                    {
                        touching[(a, b)] = trigger;
                    }
                }
            }
            foreach (var contact in _contacts.ToList())
            {
                if (!touching.ContainsKey(contact.Key))
                {
                    _contacts.Remove(contact.Key);
                    // As in Unity, a collider that is disabled, deactivated or destroyed gets no exit message.
                    if (contact.Key.Item1.Live && contact.Key.Item2.Live)
                    {
                        Send(contact.Key, contact.Value, "Exit");
                    }
                }
            }
            foreach (var contact in touching)
            {
                bool stays = _contacts.ContainsKey(contact.Key);
                _contacts[contact.Key] = contact.Value;
                Send(contact.Key, contact.Value, stays ? "Stay" : "Enter");
            }
        }

        private static bool IsDynamic(Rigidbody body)
        {
            return body != null && !body.isKinematic;
        }

        private static bool Overlaps(Collider a, Collider b)
        {
            if (a is BoxCollider && b is SphereCollider)
            {
                (a, b) = (b, a);
            }
            if (a is SphereCollider sphere)
            {
                var center = sphere.WorldCenter;
                float reach = sphere.WorldRadius;
                Vector3 closest;
                if (b is SphereCollider other)
                {
                    closest = other.WorldCenter;
                    reach += other.WorldRadius;
                }
                else
                {
                    closest = ((BoxCollider)b).ClosestPoint(center);
                }
                return (closest - center).sqrMagnitude <= reach * reach;
            }
            return BoxesOverlap(((BoxCollider)a).Corners(), ((BoxCollider)b).Corners());
        }

        /// <summary>
        /// Separating axis test: the boxes overlap unless their corners part along a face normal of
        /// either box or a cross product of their edges.
        /// </summary>
        private static bool BoxesOverlap(Vector3[] a, Vector3[] b)
        {
            var edgesA = new[] { a[1] - a[0], a[2] - a[0], a[4] - a[0] };
            var edgesB = new[] { b[1] - b[0], b[2] - b[0], b[4] - b[0] };
            var axes = new List<Vector3>();
            for (int i = 0; i < 3; i++)
            {
                axes.Add(Vector3.Cross(edgesA[i], edgesA[(i + 1) % 3]));
                axes.Add(Vector3.Cross(edgesB[i], edgesB[(i + 1) % 3]));
                foreach (var edge in edgesB)
                {
                    axes.Add(Vector3.Cross(edgesA[i], edge));
                }
            }
            foreach (var axis in axes)
            {
                if (axis.sqrMagnitude < 1e-12f)
                {
                    continue;
                }
                float minA = a.Min(p => Vector3.Dot(p, axis));
                float maxA = a.Max(p => Vector3.Dot(p, axis));
                float minB = b.Min(p => Vector3.Dot(p, axis));
                float maxB = b.Max(p => Vector3.Dot(p, axis));
                if (maxA < minB || maxB < minA)
                {
                    return false;
                }
            }
            return true;
        }

        private static void Send((Collider a, Collider b) pair, bool trigger, string phase)
        {
            SendTo(pair.a, pair.b, trigger, phase);
            SendTo(pair.b, pair.a, trigger, phase);
        }

        /// <summary>
        /// Trigger messages reach the collider's object and its Rigidbody's object; collision messages
        /// reach the Rigidbody's object, or the collider's when it has none. Disabled scripts get them too.
        /// Collision.relativeVelocity is the other body's velocity minus this one's.
        /// </summary>
        private static void SendTo(Collider self, Collider other, bool trigger, string phase)
        {
            var body = self.Body;
            var targets = new List<GameObject>();
            if (trigger || body == null)
            {
                targets.Add(self.gameObject);
            }
            if (body != null && !targets.Contains(body.gameObject))
            {
                targets.Add(body.gameObject);
            }
            object argument = other;
            if (!trigger)
            {
                argument = new Collision { collider = other, relativeVelocity = Velocity(other) - Velocity(self) };
            }
            foreach (var go in targets)
            {
                foreach (var script in go.GetComponents<MonoBehaviour>())
                {
                    Engine.SendMessage(script, (trigger ? "OnTrigger" : "OnCollision") + phase, argument);
                }
            }
        }

        private static Vector3 Velocity(Collider collider)
        {
            var body = collider.Body;
            return body != null ? body.velocity : Vector3.zero;
        }

        internal static void Reset()
        {
            _contacts.Clear();
            gravity = new Vector3(0f, -9.81f, 0f);
        }
    }
}
