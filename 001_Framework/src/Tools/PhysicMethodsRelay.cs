/*
 * Relays Unity's trigger and collision messages for this GameObject to UnityEvents typed with
 * Collider or Collision, wired in the Inspector or from code through the read-only properties.
 * Unity sends these messages even to disabled MonoBehaviours, and nothing here checks enabled, so
 * the events keep firing while the component is off.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Framework.Tools
{
    public class PhysicMethodsRelay : MonoBehaviour
    {
        #region Fields

        [SerializeField]
        private UnityEvent<Collider> _onTriggerEnter = default;

        [SerializeField]
        private UnityEvent<Collider> _onTriggerStay = default;

        [SerializeField]
        private UnityEvent<Collider> _onTriggerExit = default;

        [SerializeField]
        private UnityEvent<Collision> _onCollisionEnter = default;

        [SerializeField]
        private UnityEvent<Collision> _onCollisionStay = default;

        [SerializeField]
        private UnityEvent<Collision> _onCollisionExit = default;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Each property returns the serialized instance itself, so AddListener through it adds to
        /// the same event that the Inspector listeners are on.
        /// </summary>
        public UnityEvent<Collider> TriggerEnterEvent => _onTriggerEnter;

        public UnityEvent<Collider> TriggerStayEvent => _onTriggerStay;

        public UnityEvent<Collider> TriggerExitEvent => _onTriggerExit;

        public UnityEvent<Collision> CollisionEnterEvent => _onCollisionEnter;

        public UnityEvent<Collision> CollisionStayEvent => _onCollisionStay;

        public UnityEvent<Collision> CollisionExitEvent => _onCollisionExit;


        #endregion Properties

        #region Methods

        private void OnTriggerEnter(Collider other)
        {
            _onTriggerEnter?.Invoke(other);
        }

        /// <summary>
        /// Stay messages repeat on each physics step while the overlap lasts.
        /// </summary>
        private void OnTriggerStay(Collider other)
        {
            _onTriggerStay?.Invoke(other);
        }

        private void OnTriggerExit(Collider other)
        {
            _onTriggerExit?.Invoke(other);
        }

        private void OnCollisionEnter(Collision collision)
        {
            _onCollisionEnter?.Invoke(collision);
        }

        private void OnCollisionStay(Collision collision)
        {
            _onCollisionStay?.Invoke(collision);
        }

        private void OnCollisionExit(Collision collision)
        {
            _onCollisionExit?.Invoke(collision);
        }

        #endregion Methods
    }
}
