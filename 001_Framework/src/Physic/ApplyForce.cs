/*
 * Pushes a Rigidbody with a configured force and torque, or replaces its linear and angular
 * velocity outright, either once when the component wakes or on every physics step. Awake and
 * FixedUpdate both go through Apply, which picks the add-force path or the set-velocity path. The
 * add path asks GetForceMode for a mode based on whether the call is per-step and whether mass
 * should count. Vectors are read in world space unless the local-space flag first rotates them by
 * this object's transform.
 */
using UnityEngine;

namespace Framework.Physic
{
    public class ApplyForce : MonoBehaviour
    {
        /// <summary>
        /// With Never, nothing happens until Apply is called from another component.
        /// </summary>
        private enum When
        {
            Never,
            OnStart,
            OnUpdate,
        }

        private enum MassSettings
        {
            MassDependent,
            MassIndependent,
        }

        private enum ApplicationType
        {
            AddForce,
            SetVelocity,
        }

        [SerializeField]
        private When _when = When.OnStart;

        /// <summary>
        /// Left empty, this falls back to the Rigidbody on the same GameObject in Awake.
        /// </summary>
        [SerializeField]
        private Rigidbody _rigidbody;
        public Rigidbody TargetRigibody { get => _rigidbody; set => _rigidbody = value; }
        [SerializeField]
        private MassSettings _massSettings;
        [SerializeField]
        private ApplicationType _applicationType;
        [SerializeField]
        private Vector3 _torque = Vector3.zero;
        [SerializeField]
        private Vector3 _force = Vector3.zero;
        /// <summary>
        /// This is a world-space offset from this object's position where the force acts; a zero
        /// offset applies the force at the centre of mass through AddForce instead.
        /// </summary>
        [SerializeField]
        private Vector3 _offset = Vector3.zero;
        [SerializeField]
        private bool _isLocalSpace;
        /// <summary>
        /// In set-velocity mode a zero vector is skipped unless its flag is set, so zero means
        /// either "leave as is" or "stop".
        /// </summary>
        [SerializeField]
        private bool _applyZeroAsTorque;
        [SerializeField]
        private bool _applyZeroAsForce;

        private void Awake()
        {
            if (null == _rigidbody)
            {
                _rigidbody = GetComponent<Rigidbody>();
            }

            // This runs in Awake, so a one-shot push lands before the first physics step; passing
            // false makes it an impulse or velocity change rather than a per-step force.
            if (When.OnStart == _when)
            {
                Apply(false);
            }
        }

        private void FixedUpdate()
        {
            if (When.OnUpdate == _when)
            {
                Apply(true);
            }
        }

        /// <summary>
        /// fromFrame only affects AddForce: true treats the vectors as continuous per-step forces,
        /// and false treats them as a single instantaneous change.
        /// </summary>
        public void Apply(bool fromFrame)
        {
            if (ApplicationType.AddForce == _applicationType)
            {
                AddForce(fromFrame);
            }
            else if (ApplicationType.SetVelocity == _applicationType)
            {
                SetVelocity();
            }
        }

        private void AddForce(bool fromFrame)
        {
            var forceMode = GetForceMode(fromFrame);
            // A zero torque or force is skipped rather than sent to the Rigidbody.
            if (Vector3.zero != _torque)
            {
                // TransformDirection rotates the vector by this transform's rotation without
                // scaling it, so a local (0,0,10) on an object yawed 90 degrees becomes about
                // (10,0,0).
                var torque = _isLocalSpace ? transform.TransformDirection(_torque) : _torque;
                _rigidbody.AddTorque(torque, forceMode);
            }
            if (Vector3.zero != _force)
            {
                var force = _isLocalSpace ? transform.TransformDirection(_force) : _force;
                if (Vector3.zero != _offset)
                {
                    // The point is this object's world position plus _offset, and the offset is
                    // not rotated even in local space.
                    _rigidbody.AddForceAtPosition(force, transform.position + _offset, forceMode);
                }
                else
                {
                    _rigidbody.AddForce(force, forceMode);
                }
            }
        }

        private void SetVelocity()
        {
            if (Vector3.zero != _torque || _applyZeroAsTorque)
            {
                var torque = _isLocalSpace ? transform.TransformDirection(_torque) : _torque;
                // In this mode _torque is written directly as the angular velocity, and _force
                // below as the linear velocity.
                _rigidbody.angularVelocity = torque;
            }
            if (Vector3.zero != _force || _applyZeroAsForce)
            {
                var force = _isLocalSpace ? transform.TransformDirection(_force) : _force;
                _rigidbody.velocity = force;
            }
        }

        /// <summary>
        /// For example, per-step and mass dependent gives Force, so a 10 kg body under (0,100,0)
        /// gains 10 m/s each second; one-shot and mass independent gives VelocityChange, which adds
        /// the vector straight to the velocity.
        /// </summary>
        private ForceMode GetForceMode(bool timeDependent)
        {
            ForceMode mode;
            if (timeDependent)
            {
                if (MassSettings.MassDependent == _massSettings)
                {
                    mode = ForceMode.Force;
                }
                else
                {
                    mode = ForceMode.Acceleration;
                }
            }
            else
            {
                if (MassSettings.MassDependent == _massSettings)
                {
                    mode = ForceMode.Impulse;
                }
                else
                {
                    mode = ForceMode.VelocityChange;
                }
            }
            return mode;
        }
    }
}
