/*
 * Moves, rotates and scales a Transform by configured vectors, once in Awake or continuously in
 * Update or FixedUpdate, and reports each change through events. Every path goes through
 * Apply(time), which handles position, rotation and scale in that order. Each channel either adds
 * its vector scaled by time, sets the value absolutely, or is skipped. The callers choose the time
 * factor: 1 for the one-shot in Awake, and the frame or physics delta otherwise, so in Add mode
 * the vectors act as rates per second. The public properties and SetMotionByType change vectors
 * and modes, which take effect on the next Apply.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Framework.Physic
{
    public class ApplyMotion : MonoBehaviour
    {
        public enum WhenApply
        {
            Never,
            OnStart,
            OnUpdate,
            OnFixedUpdate,
        }

        [SerializeField]
        private WhenApply _when = WhenApply.OnStart;

        [Header("Settings")]
        [SerializeField]
        private Transform _transform;
        public Transform Transform { get => _transform; set => _transform = value; }

        public WhenApply When { get => _when; set => _when = value; }

        [SerializeField]
        private bool _isLocalSpace;
        public bool IsLocalSpace { get => _isLocalSpace; set => _isLocalSpace = value; }

        /// <summary>
        /// Disable skips the channel and raises no event; Add scales the vector by the time passed
        /// to Apply; Set ignores time.
        /// </summary>
        public enum ApplicationType
        {
            Disable,
            Add,
            Set,
        }
        [SerializeField]
        private ApplicationType _positionType = ApplicationType.Add;
        public ApplicationType PositionType { get => _positionType; set => _positionType = value; }
        [SerializeField]
        private Vector3 _position = Vector3.zero;
        public Vector3 Position { get => _position; set => _position = value; }

        [SerializeField]
        private ApplicationType _rotationType = ApplicationType.Add;
        public ApplicationType RotationType { get => _rotationType; set => _rotationType = value; }
        [SerializeField]
        private Vector3 _rotation = Vector3.zero;
        public Vector3 Rotation { get => _rotation; set => _rotation = value; }

        [SerializeField]
        private ApplicationType _scaleType = ApplicationType.Add;
        public ApplicationType ScaleType { get => _scaleType; set => _scaleType = value; }
        [SerializeField]
        private Vector3 _localScale = Vector3.zero;
        public Vector3 LocalScale { get => _localScale; set => _localScale = value; }

        /// <summary>
        /// Each event receives the change made in that call, even when it is zero.
        /// </summary>
        [Header("Events")]
        public UnityEvent<Vector3> OnApplyMotionPosition;
        public UnityEvent<Vector3> OnApplyMotionRotation;
        public UnityEvent<Vector3> OnApplyMotionLocalScale;

        private void Awake()
        {
            if (null == _transform)
            {
                _transform = transform;
            }

            if (WhenApply.OnStart == _when)
            {
                // A factor of 1 applies the full vector once, so Add with position (0,2,0) moves
                // the target up 2 units.
                Apply(1f);
            }
        }

        private void FixedUpdate()
        {
            if (WhenApply.OnFixedUpdate == _when)
            {
                Apply(Time.fixedDeltaTime);
            }
        }

        private void Update()
        {
            if (WhenApply.OnUpdate == _when)
            {
                Apply(Time.deltaTime);
            }
        }

        /// <summary>
        /// time scales only Add; a position of (0,0,3) at a 0.02 s fixedDeltaTime moves 0.06 units
        /// per step, which is 3 units per second.
        /// </summary>
        public void Apply(float time)
        {
            Vector3 delta;
            if (ApplyPosition(time, out delta))
            {
                OnApplyMotionPosition?.Invoke(delta);
            }
            if (ApplyRotation(time, out delta))
            {
                OnApplyMotionRotation?.Invoke(delta);
            }
            if (ApplyScale(time, out delta))
            {
                OnApplyMotionLocalScale?.Invoke(delta);
            }
        }

        private bool ApplyPosition(float time, out Vector3 delta)
        {
            // Local space rotates the vector by this component's rotation before Add or Set uses
            // it, so in Set mode the target position is that rotated vector taken as a world
            // position.
            var position = _isLocalSpace ? transform.TransformDirection(_position) : _position;
            switch (_positionType)
            {
                case ApplicationType.Add:
                    delta = position * time;
                    _transform.position += delta;
                    break;
                case ApplicationType.Set:
                    // The delta is taken before the assignment, so a move from (0,2,0) to (0,5,0)
                    // reports (0,3,0).
                    delta = position - _transform.position;
                    _transform.position = position;
                    break;
                case ApplicationType.Disable:
                default:
                    delta = Vector3.zero;
                    return false;
            }
            return true;
        }

        private bool ApplyRotation(float time, out Vector3 delta)
        {
            switch (_rotationType)
            {
                case ApplicationType.Add:
                    delta = _rotation * time;
                    // Add rotates by Euler degrees around this component's own axes in local
                    // space, or around the world axes otherwise.
                    _transform.Rotate(delta, _isLocalSpace ? Space.Self : Space.World);
                    break;
                case ApplicationType.Set:
                    // In local space the Euler angles are a rotation within this component's own
                    // rotation, as the position is a direction within it.
                    var rotation = _isLocalSpace ? (transform.rotation * Quaternion.Euler(_rotation)).eulerAngles : _rotation;
                    // The delta is a plain difference of Euler angles and is not wrapped: a move
                    // from 350 to 10 degrees reports -340.
                    delta = rotation - _transform.eulerAngles;
                    _transform.eulerAngles = rotation;
                    break;
                case ApplicationType.Disable:
                default:
                    delta = Vector3.zero;
                    return false;
            }
            return true;
        }

        private bool ApplyScale(float time, out Vector3 delta)
        {
            // Scale always works on localScale, and the local-space flag plays no part here.
            switch (_scaleType)
            {
                case ApplicationType.Add:
                    // With the default zero vector and Add mode, this adds nothing but still
                    // returns true, so the event fires with a zero delta.
                    delta = _localScale * time;
                    _transform.localScale += delta;
                    break;
                case ApplicationType.Set:
                    delta = _localScale - _transform.localScale;
                    _transform.localScale = _localScale;
                    break;
                case ApplicationType.Disable:
                default:
                    delta = Vector3.zero;
                    return false;
            }
            return true;
        }

        public enum MotionType
        {
            Position,
            Rotation,
            Scale
        };

        /// <summary>
        /// Writes through the properties so another component can pick one of the three vectors by
        /// enum; nothing is applied until the next Apply.
        /// </summary>
        public void SetMotionByType(MotionType type, Vector3 value)
        {
            switch (type)
            {
                case MotionType.Position:
                    Position = value;
                    break;
                case MotionType.Rotation:
                    Rotation = value;
                    break;
                case MotionType.Scale:
                    LocalScale = value;
                    break;
                default:
                    break;
            }
        }
    }
}
