/*
 * Moves one transform toward a target either by setting its position each frame or by setting a
 * rigidbody's velocity each physics step, as the follow type picks. Awake fills in this object's
 * transform and Rigidbody when unassigned and turns Physic into None when no body exists. Both
 * paths share GetNewPositionAndUpdateDelta, which stores the offset to the target that GetDelta
 * exposes.
 */
using UnityEngine;

namespace Framework.Utils
{
    public class FollowTarget : MonoBehaviour
    {
        public enum FollowType
        {
            None = 0x0,
            Transform = 0x1,
            Physic = 0x2,
        }

        [SerializeField] private Transform _targetToFollow;

        [SerializeField] private Transform _transformToMove;
        [SerializeField] private Rigidbody _bodyToMove;

        [SerializeField] private FollowType _followType = FollowType.Transform;
        [SerializeField] private float _followSpeed = 1f;

        Vector3 _delta = Vector3.zero;

        private void Awake()
        {
            if (null == _transformToMove) _transformToMove = transform;
            if (null == _bodyToMove) _bodyToMove = GetComponent<Rigidbody>();
            // In Physic mode the moved transform is the body's own, so the stored offset matches
            // what the velocity acts on.
            if (FollowType.Physic == _followType)
            {
                if (null == _bodyToMove)
                {
                    _followType = FollowType.None;
                    return;
                }

                _transformToMove = _bodyToMove.transform;
            }
        }

        public void SetTarget(Transform newTarget)
        {
            _targetToFollow = newTarget;
        }

        public void SetFollowType(FollowType newFollowType)
        {
            _followType = newFollowType;
        }

        void Update()
        {
            if (null == _targetToFollow) return;

            if (FollowType.Transform != _followType) return;

            Vector3 target = GetNewPositionAndUpdateDelta();
            _transformToMove.position = target;
        }

        void FixedUpdate()
        {
            if (null == _targetToFollow) return;

            if (FollowType.Physic != _followType) return;

            GetNewPositionAndUpdateDelta();
            // Velocity is proportional to the remaining offset: 2 units away with speed 1 gives 2
            // units per second, slowing as the gap closes.
            _bodyToMove.velocity = _delta * _followSpeed;
        }

        private Vector3 GetNewPositionAndUpdateDelta()
        {
            _delta = _targetToFollow.position - _transformToMove.position;
            Vector3 end = _targetToFollow.position;
            // Lerp factor is 90 × deltaTime × speed: at 60 fps and speed 1 it is 1.5, which
            // Vector3.Lerp clamps to 1, returning the target position itself.
            if (_delta.magnitude > 0.001f)
            {
                end = Vector3.Lerp(
                    _transformToMove.position,
                    _targetToFollow.position,
                    90f * Time.deltaTime * _followSpeed);
            }

            return end;
        }

        public Vector3 GetDelta()
        {
            return _delta;
        }
    }
}
