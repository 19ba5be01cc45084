/*
 * Forwards the six trigger and collision hooks it overrides from BasePhysicMethods to
 * Inspector-assigned UnityEvents that take System.Object, so one listener signature accepts either
 * a Collider or a Collision. Every hook first checks the component's enabled flag and does nothing
 * while it is off, so the events follow the Inspector checkbox.
 */
using Framework.Tools.Physics;
using UnityEngine;
using UnityEngine.Events;

namespace Framework.Tools
{
    public class PhysicMethods : BasePhysicMethods
    {
        #region Fields

        [Header("Events")]
        [SerializeField]
        private UnityEvent<System.Object> _triggerEnterEvent = default;

        [SerializeField]
        private UnityEvent<System.Object> _triggerStayEvent = default;

        [SerializeField]
        private UnityEvent<System.Object> _triggerExitEvent = default;

        [SerializeField]
        private UnityEvent<System.Object> _collisionEnterEvent = default;

        [SerializeField]
        private UnityEvent<System.Object> _collisionStayEvent = default;

        [SerializeField]
        private UnityEvent<System.Object> _collisionExitEvent = default;

        #endregion Fields

        #region Methods


        protected override void RaiseOnCollisionEnter(UnityEngine.Collision collision)
        {
            // Returning here drops the event entirely; nothing is queued for when the component is
            // enabled again.
            if (!enabled)
            {
                return;
            }

            _collisionEnterEvent?.Invoke(collision);
        }

        protected override void RaiseOnCollisionExit(UnityEngine.Collision collision)
        {
            if (!enabled)
            {
                return;
            }

            _collisionExitEvent?.Invoke(collision);
        }

        protected override void RaiseOnCollisionStay(UnityEngine.Collision collision)
        {
            if (!enabled)
            {
                return;
            }

            _collisionStayEvent?.Invoke(collision);
        }

        protected override void RaiseOnTriggerEnter(Collider other)
        {
            if (!enabled)
            {
                return;
            }

            _triggerEnterEvent?.Invoke(other);
        }

        protected override void RaiseOnTriggerExit(Collider other)
        {
            if (!enabled)
            {
                return;
            }

            _triggerExitEvent?.Invoke(other);
        }

        protected override void RaiseOnTriggerStay(Collider other)
        {
            if (!enabled)
            {
                return;
            }

            _triggerStayEvent?.Invoke(other);
        }

        #endregion Methods
    }
}
