/*
 * Buffers input action callbacks with their Vector2 value and replays them as inspector events in
 * the loop chosen by _when. Unlike InputActionButton, a performed phase keeps firing on every
 * check with the latest value until a cancel arrives.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Events;

namespace Framework.InputAction
{
    /// <summary>
    /// An Input Action Vector2 component for PlayerInput, to get input values as Vector2 and with events
    /// </summary>
    /// <remarks>
    /// See also InputActionButton
    /// </remarks>
    public class InputActionVector2 : MonoBehaviour
    {
        // MARK: Variables

        public enum When {None, Update, FixedUpdate, LateUpdate}

        [SerializeField]
        private When _when = When.Update;

        // MARK: Events

        [Header("Event")]
        [SerializeField]
        private UnityEvent<Vector2> OnStarted;
        [SerializeField]
        private UnityEvent<Vector2> OnPerformed;
        [SerializeField]
        private UnityEvent<Vector2> OnCanceled;

        

        private bool _eventOnStarted = false;
        private bool _eventOnPerformed = false;
        private bool _eventOnCanceled = false;

        private Vector2 _valueFromInputs = Vector2.zero;

        public void OnInputAction(UnityEngine.InputSystem.InputAction.CallbackContext context)
        {
            if(context.started) { _eventOnStarted = true; }
            else if(context.performed) { _eventOnPerformed = true; }
            else if(context.canceled) { _eventOnCanceled = true; }
            // Every callback overwrites the value, so all events raised in one check carry the
            // value of the last callback, not of their own phase.
            _valueFromInputs = context.ReadValue<Vector2>();
        }
    
        private void Update()
        {
            if(_when != When.Update) return;
            CheckAndTrigger();
        }

        private void LateUpdate()
        {
            if(_when != When.LateUpdate) return;
            CheckAndTrigger();
        }

        private void FixedUpdate()
        {
            if(_when != When.FixedUpdate) return;
            CheckAndTrigger();
        }

        private void CheckAndTrigger()
        {
            if(_eventOnStarted)
            {
                _eventOnStarted = false;
                OnStarted?.Invoke(_valueFromInputs);
            }
            // Checked before performed: a cancel clears the performed flag, so OnPerformed does
            // not fire in the same check and stops repeating.
            if(_eventOnCanceled)
            {
                _eventOnPerformed = false;
                _eventOnCanceled = false;
                OnCanceled?.Invoke(_valueFromInputs);
            }
            // The flag is not cleared here. After one performed callback, three further Update
            // checks without a cancel raise OnPerformed three times, each with the latest value.
            if(_eventOnPerformed)
            {
                OnPerformed?.Invoke(_valueFromInputs);
            }
        }
    }
}
