/*
 * Fires a UnityEvent with one stored parameter, either at once or after a countdown that Update
 * advances. It can also fire on Start using the inspector delay. Every public trigger first sets
 * or clears that shared parameter and then goes through DelayedAct, which either invokes at once
 * or arms the countdown. The lock blocks the immediate path and the moment a countdown ends, but
 * it does not stop a countdown from running.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;

namespace Framework.Core
{
    /// <summary>
    /// Can trigger events with or without parameters.
    /// </summary>
    /// <remarks>
    /// Can be use to call events without requirements except a parameter
    /// You can collect event and order them like in a playlist
    /// </remarks>
    [AddComponentMenu("Framework/Core/Action")]
    public class Action : MonoBehaviour
    {
        // MARK: Parameters

        /// <summary>
        /// Determines if call on Start is activated
        /// </summary>
        [FormerlySerializedAs("PlayOnStart")]
        [SerializeField] private bool _playOnStart = false;
        /// <summary>
        /// Required time before calling event
        /// </summary>
        [FormerlySerializedAs("Delay")]
        [SerializeField] private float _delay = 0f;

        /// <summary>
        /// Remaining countdown in scaled seconds. Any value of zero or less means nothing is
        /// pending, and -1 is the idle value.
        /// </summary>
        private float _timeBeforeAct = -1;

        /// <summary>
        /// Event to call
        /// </summary>
        [FormerlySerializedAs("OnAct")]
        [SerializeField] private UnityEvent<object> _onAct = null;

        /// <summary>
        /// Read only when the event actually fires. A SetParam, Act or ActRelay call made during a
        /// countdown therefore changes what the delayed call receives; Act and ActWithDelay reset
        /// it to null.
        /// </summary>
        private object _param;

        private bool _locked = false;

        private void Start()
        {
            if(_playOnStart) { DelayedAct(_delay); }
        }

        public void Act()
        {
            SetParam(null);
            DelayedAct(0);
        }

        public void ActWithDelay()
        {
            SetParam(null);
            DelayedAct(_delay);
        }

        /// <summary>
        /// Takes UnityEngine.Object so the method can be bound with an object argument in the
        /// inspector, then follows the ActRelay path.
        /// </summary>
        public void ActRelay_UnityObject(Object param)
        {
            ActRelay(param);
        }

        public void ActRelay(object obj)
        {
            SetParam(obj);
            DelayedAct(0);
        }

        public void ActRelayWithDelay_UnityObject(Object param)
        {
            ActRelayWithDelay(param);
        }

        public void ActRelayWithDelay(object obj)
        {
            SetParam(obj);
            DelayedAct(_delay);
        }

        

        /// <summary>
        /// Does nothing at all when _onAct is null. A positive delay replaces any pending
        /// countdown; zero or less invokes at once unless locked.
        /// </summary>
        public void DelayedAct(float delay)
        {
            if(null != _onAct)
            {
                if(delay > 0.0f)
                {
                    _timeBeforeAct = delay;
                }
                else if(!_locked)
                {
                    _onAct.Invoke(_param);
                }
            }
        }

        public void Lock()
        {
            _locked = true;
        }

        public void Unlock()
        {
            _locked = false;
        }

        public bool IsLocked()
        {
            return _locked;
        }

        private void Update()
        {
            // If the lock is set when the countdown ends, the pending call is dropped rather than
            // kept for Unlock.
            if(_timeBeforeAct > 0 )
            {
                _timeBeforeAct -= Time.deltaTime;
                if(_timeBeforeAct <= 0)
                {
                    _timeBeforeAct = -1;
                    if(null != _onAct && !_locked)
                    {
                        _onAct.Invoke(_param);
                    }
                }
            }
        }

        /// <summary>
        /// Restarts the countdown from the inspector delay. With _delay at 0 this only clears a
        /// pending call, because Update counts down positive values only.
        /// </summary>
        public void ResetTime()
        {
            _timeBeforeAct = _delay;
        }

        public void Cancel()
        {
            _timeBeforeAct = -1;
        }

        public void SetParam_UnityObject(Object param)
        {
            SetParam(param);
        }

        public void SetParam(object param)
        {
            _param = param;
        }

        public object GetParam()
        {
            return _param;
        }
    }
}
