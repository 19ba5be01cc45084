/*
 * Forwards Unity lifecycle callbacks to Inspector-configured UnityEvents, so scene objects can
 * react to this component waking, being enabled, starting, being disabled or being destroyed
 * without a script of their own. Awake, OnEnable and Start fire in that order on first activation,
 * while OnEnable and OnDisable repeat with every toggle. Focus changes pick one of two events by
 * the flag.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Framework.Tools
{
    public class EventMethods : MonoBehaviour
    {
        #region Fields

        [SerializeField]
        private UnityEvent _awakeEvent = default;

        [SerializeField]
        private UnityEvent _enableEvent = default;

        [SerializeField]
        private UnityEvent _startEvent = default;

        [SerializeField]
        private UnityEvent _disableEvent = default;

        [SerializeField]
        private UnityEvent _destroyEvent = default;

        [SerializeField]
        private UnityEvent _appLostFocusEvent = default;

        [SerializeField]
        private UnityEvent _appGetFocusEvent = default;

        #endregion Fields

        #region Methods

        private void Awake()
        {
            _awakeEvent?.Invoke();
        }

        private void OnEnable()
        {
            _enableEvent?.Invoke();
        }

        private void Start()
        {
            _startEvent?.Invoke();
        }

        private void OnDisable()
        {
            _disableEvent?.Invoke();
        }

        private void OnDestroy()
        {
            _destroyEvent?.Invoke();
        }

        /// <summary>
        /// Unity passes true when the application gains focus and false when it loses it.
        /// </summary>
        private void OnApplicationFocus(bool focus)
        {
            if (focus)
            {
                _appGetFocusEvent?.Invoke();
            }
            else
            {
                _appLostFocusEvent?.Invoke();

            }
        }

        #endregion Methods
    }
}
