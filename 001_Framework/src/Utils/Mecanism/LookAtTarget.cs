using UnityEngine;
using UnityEngine.Events;

namespace Framework.Utils.Mecanism
{
    /// <summary>
    /// This component models a physical object which follows the movements of any designated target through rotation around an axis.
    ///
    /// ANY transform can be designated as the target, including those under player control.This enables the creation of objects
    /// which track player - controlled movement.Such as a turret with a gun that tracks the direction fired by a player - controlled camera.
    /// 
    /// The maximum rotational speed, as well as the maximum and minimum angles of this object, are adjustable. This enables the 
    /// creation of physical objects which realistically track other objects.
    /// </summary>
    public class LookAtTarget : MonoBehaviour
    {
        [Header("Rotation events")]
        public UnityEvent RotationStartedEvent = new UnityEvent();
        public UnityEvent RotationStoppedEvent = new UnityEvent();
        public UnityEvent HasReachedMaximumAngle;
        public UnityEvent HasReachedMinimumAngle;

        [Header("Target events")]
        public UnityEvent<Transform> TargetAcquiredEvent = new UnityEvent<Transform>();
        public UnityEvent TargetLostEvent = new UnityEvent();

        [Header("Components")]
        [SerializeField]
        private Transform _target;

        [SerializeField]
        private Transform _rotator;

        [SerializeField]
        private Vector3 _rotationAxis = Vector3.forward;

        [Header("Rotation")]
        [SerializeField]
        private float _rotationSpeed;

        [SerializeField]
        private Vector2 _rotationMinMax;


        private bool _isMoving;
        private float _targetAngle;
        private float _smoothedAngle;
        private float _previousAngle;
        private Vector3 _previousTargetPosition = Vector3.zero;
        private bool _isAtMinimum;
        private bool _isAtMaximum;
        private float _distanceToTarget;
        private Vector3 _minVector;
        private Vector3 _maxVector;
        private Vector3 _referenceDirection;

        private const float c_deltaAngle = 0.1f;


        #region Public Properties
        public float MinAngle
        {
            get { return _rotationMinMax.x; }
        }

        public float MaxAngle
        {
            get { return _rotationMinMax.y; }
        }

        public Vector3 MinAngleVector
        {
            get { return _minVector; }
        }

        public Vector3 MaxAngleVector
        {
            get { return _maxVector; }
        }

        public float AngleLimit
        {
            get { return MaxAngle - MinAngle; }
        }

        public Vector3 TargetPosition
        {
            get { return _previousTargetPosition; }
        }

        public Vector3 RotationAxis
        {
            get { return _rotationAxis; }
        }

        public Transform Target
        {
            get { return _target; }
            set
            {
                // Reassigning the same target raises no events.
                if (value == _target)
                {
                    return;
                }

                _target = value;

                // Setting a target enables the component and setting null disables it, so Update
                // runs only while a target exists.
                if (_target != null)
                {
                    TargetAcquiredEvent?.Invoke(_target);
                    enabled = true;
                }
                else
                {
                    TargetLostEvent?.Invoke();
                    enabled = false;
                }
            }
        }

        public bool IsMoving
        {
            get { return _isMoving; }
            // Start and stop events fire only on a change of state, not on every frame.
            private set
            {
                if (_isMoving == value)
                {
                    return;
                }

                _isMoving = value;

                if (_isMoving)
                {
                    RotationStartedEvent?.Invoke();
                }
                else
                {
                    RotationStoppedEvent?.Invoke();
                }
            }
        }
        #endregion //Public Properties

        #region Unity Methods

        /// <summary>
        /// The limit vectors are computed once, in world space, from the pose and limits at Awake.
        /// Later changes to rotation or limits are not reflected in them. Angles are measured from
        /// local forward, or from local up when the axis is forward itself.
        /// </summary>
        void Awake()
        {
            _referenceDirection = Vector3.Cross(_rotationAxis, Vector3.forward) == Vector3.zero ? Vector3.up : Vector3.forward;
            _minVector = Quaternion.AngleAxis(MinAngle, _rotationAxis) * _referenceDirection;
            _maxVector = Quaternion.AngleAxis(MaxAngle, _rotationAxis) * _referenceDirection;
            _minVector = this.transform.TransformDirection(_minVector);
            _maxVector = this.transform.TransformDirection(_maxVector);
        }

        void Update()
        {
            // Without a target the component switches itself off. Assigning a target through
            // Target turns it back on.
            if (!Target)
            {
                enabled = false;
                return;
            }

            _distanceToTarget = Vector3.Distance(this.transform.position, Target.position);
            // The target is brought into this object's local space and flattened onto the plane
            // through the local origin that is normal to the rotation axis.
            Vector3 targetPosition = ProjectOnRotationPlane(Target.position);

            // The signed angle from the reference direction around the axis lies in -180..180.
            _targetAngle = Vector3.SignedAngle(_referenceDirection, targetPosition, _rotationAxis);
            // Lerp by deltaTime * speed closes a fixed fraction of the remaining gap each frame.
            // For example, speed 5 at 0.02 s covers 10% of it. A product of 1 or more snaps
            // straight to the target.
            _smoothedAngle = Mathf.Lerp(_smoothedAngle, _targetAngle, Time.deltaTime * _rotationSpeed);

            // The limit checks run before clamping; after the clamp the angle could never lie
            // beyond a limit. Each event fires once per crossing, and the flag resets when the
            // angle comes back inside.
            if (_smoothedAngle > MaxAngle && !_isAtMaximum)
            {
                _isAtMaximum = true;
                HasReachedMaximumAngle?.Invoke();
            }
            else if (_smoothedAngle < MaxAngle && _isAtMaximum)
            {
                _isAtMaximum = false;
            }

            if (_smoothedAngle < MinAngle && !_isAtMinimum)
            {
                _isAtMinimum = true;
                HasReachedMinimumAngle?.Invoke();
            }
            else if (_smoothedAngle > MinAngle && _isAtMinimum)
            {
                _isAtMinimum = false;
            }

            // The angles are clamped only after the limit events have been evaluated.
            _targetAngle = Mathf.Clamp(_targetAngle, MinAngle, MaxAngle);
            _smoothedAngle = Mathf.Clamp(_smoothedAngle, MinAngle, MaxAngle);

            _previousTargetPosition = targetPosition;

            // Exact float comparison: IsMoving turns false only on a frame where the clamped angle
            // is unchanged, such as when it is held at a limit.
            if (_previousAngle != _smoothedAngle)
            {
                IsMoving = true;
                _previousAngle = _smoothedAngle;
            }
            else
            {
                IsMoving = false;
            }

            // The angle is placed along the axis components. A forward axis and 30 degrees gives
            // local Euler angles (0, 0, 30).
            _rotator.localEulerAngles = _rotationAxis * _smoothedAngle;
        }
        #endregion //Unity Methods

        #region Private Methods
        /// <summary>
        /// The plane passes through the local origin, so the result is the target's offset within
        /// the rotation plane.
        /// </summary>
        Vector3 ProjectOnRotationPlane(Vector3 worldPosition)
        {
            Vector3 localPosition = this.transform.InverseTransformPoint(worldPosition);
            Plane rotationPlane = new Plane(_rotationAxis, Vector3.zero);

            localPosition = rotationPlane.ClosestPointOnPlane(localPosition);

            return localPosition;
        }
        #endregion //Private Methods

        #region Methods for Unity events
        /// <summary>
        /// This accepts a GameObject so it can be wired from events. Null clears the target and
        /// disables the component.
        /// </summary>
        public void SetTarget(GameObject target)
        {
            if (target != null)
            {
                Target = target.transform;
            }
            else
            {
                Target = null;
            }
        }

        public void ClearTarget()
        {
            Target = null;
        }
        #endregion //Methods for Unity events

    }
}
