/*
 * Filters Unity trigger and collision callbacks and passes the accepted ones to abstract Raise
 * methods that subclasses implement. Callbacks come from this object's colliders and, when the
 * relay option is on, from PhysicMethodsRelay components in its children, which are subscribed on
 * enable and unsubscribed on disable. Each callback is dropped while the component is disabled,
 * then tested against a target object or against layer, tag and name filters. Collision callbacks
 * also need a relative speed above the threshold, and stay callbacks must wait a minimum delay
 * after the last one raised.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;

namespace Framework.Tools.Physics
{
    /// <summary>
    /// To receive notifications, just override the Raise event method (eg. RaiseOnTriggerStay)
    /// </summary>
    public abstract class BasePhysicMethods : MonoBehaviour
    {
        [Header("Physic Filter")]
        [SerializeField] private LayerMask _collisionLayerMask;
        /// <summary>
        /// Relative speed must be strictly above this value, so the default of 0 still rejects a
        /// contact with zero relative velocity.
        /// </summary>
        [SerializeField] private float _velocityMagnitudeThreshold;

        [Header("Identifier Filter")]
        [SerializeField][FormerlySerializedAs("_tagMask")] private string _tagFilter = string.Empty;
        [SerializeField] private string _nameFilter = string.Empty;
        /// <summary>
        /// True needs an equal name, false a substring; both comparisons are case-sensitive, and
        /// neither applies while the name filter is empty.
        /// </summary>
        [SerializeField] private bool _matchExactName = true;
        /// <summary>
        /// When set, only this object passes, and the layer, tag and name filters are skipped.
        /// </summary>
        [SerializeField] private GameObject _targetObject;

        [Header("Relays")]
        [SerializeField] private bool _attachChildrenRelay = true;

        [Header("Delays")] 
        [SerializeField] private float _delayBetweenTriggerStayEvent;
        [SerializeField] private float _delayBetweenCollisionStayEvent;

        /// <summary>
        /// Time.time of the last raised stay event. It starts at 0, so the first stay event passes
        /// only once Time.time exceeds the delay.
        /// </summary>
        protected float _lastTimeWhenTriggerStayEvent;
        protected float _lastTimeWhenCollisionStayEvent;

        #region Abstract Raise Methods
        protected abstract void RaiseOnTriggerEnter(Collider other);
        protected abstract void RaiseOnTriggerStay(Collider other);
        protected abstract void RaiseOnTriggerExit(Collider other);
        protected abstract void RaiseOnCollisionEnter(Collision collision);
        protected abstract void RaiseOnCollisionStay(Collision collision);
        protected abstract void RaiseOnCollisionExit(Collision collision);
        #endregion

        protected virtual void OnEnable()
        {
            // Relays are looked up at enable time, so a relay added to a child later is not
            // subscribed until the next enable.
            if(_attachChildrenRelay) AttachChildrenRelay();
        }

        protected virtual void OnDisable()
        {
            // Unsubscribes the same handlers, so relays stop calling into the disabled component.
            if(_attachChildrenRelay) DetachChildrenRelay();
        }
        
        protected void AttachChildrenRelay()
        {
            // Includes this object's own components and skips inactive children.
            var relays = GetComponentsInChildren<PhysicMethodsRelay>();

            foreach (PhysicMethodsRelay relay in relays)
            {
                // Relays call the same private handlers as Unity's own messages, so relayed events
                // go through the same enabled check and filters.
                relay.CollisionEnterEvent.AddListener(OnCollisionEnter);
                relay.CollisionStayEvent.AddListener(OnCollisionStay);
                relay.CollisionExitEvent.AddListener(OnCollisionExit);
                relay.TriggerEnterEvent.AddListener(OnTriggerEnter);
                relay.TriggerStayEvent.AddListener(OnTriggerStay);
                relay.TriggerExitEvent.AddListener(OnTriggerExit);
            }
        }

        protected void DetachChildrenRelay()
        {
            var relays = GetComponentsInChildren<PhysicMethodsRelay>();
            foreach (PhysicMethodsRelay relay in relays)
            {
                relay.CollisionEnterEvent.RemoveListener(OnCollisionEnter);
                relay.CollisionStayEvent.RemoveListener(OnCollisionStay);
                relay.CollisionExitEvent.RemoveListener(OnCollisionExit);
                relay.TriggerEnterEvent.RemoveListener(OnTriggerEnter);
                relay.TriggerStayEvent.RemoveListener(OnTriggerStay);
                relay.TriggerExitEvent.RemoveListener(OnTriggerExit);
            }
        }

        #region Event from Physic
        private void OnTriggerEnter(Collider other)
        {
            // Unity also sends physics messages to disabled components, so each handler checks
            // enabled first.
            if (!enabled)
                return;
            
            if(IsObjectValid(other.gameObject))
                RaiseOnTriggerEnter(other);
        }

        private void OnTriggerStay(Collider other)
        {
            if (!enabled)
                return;

            // Only a raised event restarts the delay; events dropped by the object filter leave
            // the timer as it is.
            if (IsObjectValid(other.gameObject) && IsTriggerDelayCorrect())
            {
                _lastTimeWhenTriggerStayEvent = Time.time;
                RaiseOnTriggerStay(other);
            }
        }

        private void OnTriggerExit(Collider other)
        {
            if (!enabled)
                return;

            if(IsObjectValid(other.gameObject))
                RaiseOnTriggerExit(other);
        }

        private void OnCollisionEnter(Collision collision)
        {
            if (!enabled)
                return;

            // The speed threshold applies to enter and exit too, so a slow contact raises neither.
            if (IsObjectValid(collision.collider.gameObject) && IsVelocityCorrect(collision.relativeVelocity))
                RaiseOnCollisionEnter(collision);
        }

        private void OnCollisionStay(Collision collision)
        {
            if (!enabled)
                return;

            // Example: with a delay of 0.5 and a stay event every physics step, one event is
            // raised and the next ones are dropped until more than 0.5 s of Time.time has passed.
            if (IsObjectValid(collision.collider.gameObject) && IsCollisionDelayCorrect() && IsVelocityCorrect(collision.relativeVelocity))
            {
                _lastTimeWhenCollisionStayEvent = Time.time;
                RaiseOnCollisionStay(collision);
            }
        }

        private void OnCollisionExit(Collision collision)
        {
            if (!enabled)
                return;

            if (IsObjectValid(collision.collider.gameObject) && IsVelocityCorrect(collision.relativeVelocity))
                RaiseOnCollisionExit(collision);
        }
        #endregion

        #region Validation Methods
        protected bool IsObjectValid(GameObject obj)
        {
            // A target object overrides every other filter.
            if (_targetObject != null)
                return obj == _targetObject;
                
            // A mask value of 0 accepts every layer; otherwise the object's layer bit must be set.
            // Example: layer 8 gives 1<<8 = 256, which passes a mask that contains layer 8.
            bool layerIsValid = _collisionLayerMask.value == 0 || ((1 << obj.layer) & _collisionLayerMask) != 0;
            bool tagIsValid = string.IsNullOrEmpty(_tagFilter) || obj.CompareTag(_tagFilter);
            bool nameIsValid = string.IsNullOrEmpty(_nameFilter) || ((_matchExactName && obj.name.Equals(_nameFilter)) || (!_matchExactName && obj.name.Contains(_nameFilter)));
            
            return layerIsValid && tagIsValid && nameIsValid;
        }

        protected bool IsVelocityCorrect(Vector3 velocity)
        {
            // Compares squared values to avoid a square root. Example: a threshold of 2 needs
            // sqrMagnitude above 4, so (2,0,0) fails and (2,1,0) passes.
            return velocity.sqrMagnitude > (_velocityMagnitudeThreshold * _velocityMagnitudeThreshold);
        }

        protected bool IsCollisionDelayCorrect()
        {
            // The comparison is strict, so with a delay of 0 a second stay event carrying the same
            // Time.time sees a difference of 0 and is dropped.
            return (Time.time - _lastTimeWhenCollisionStayEvent) > _delayBetweenCollisionStayEvent;
        }
        
        protected bool IsTriggerDelayCorrect()
        {
            // Same rule as the collision delay, with its own timestamp, so the two kinds of stay
            // events are throttled separately.
            return (Time.time - _lastTimeWhenTriggerStayEvent) > _delayBetweenTriggerStayEvent;
        }
        #endregion
    }
}
