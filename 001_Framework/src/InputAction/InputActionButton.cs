/*
 * Buffers input action callbacks as started, performed or canceled flags and replays them as
 * inspector events in the loop chosen by _when. Listeners therefore run inside Update, LateUpdate
 * or FixedUpdate rather than inside the input callback. Several callbacks of one phase before the
 * next check collapse into one event, and with When.None the events never fire.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Events;

namespace Framework.InputAction
{
    /// <summary>
    /// An Input Action Button component for PlayerInput, to get input and with events
    /// </summary>
    /// <remarks>
    /// See also InputActionVector2
    /// </remarks>
    public class InputActionButton : MonoBehaviour
    {
        // MARK: Variables

        public enum When {None, Update, FixedUpdate, LateUpdate}

        [SerializeField]
        private When _when = When.Update;

        // MARK: Events

        [SerializeField]
        private UnityEvent OnStarted;
        [SerializeField]
        private UnityEvent OnPerformed;
        [SerializeField]
        private UnityEvent OnCanceled;

        

        private bool _eventOnStarted = false;
        private bool _eventOnPerformed = false;
        private bool _eventOnCanceled = false;

        public void OnInputAction(UnityEngine.InputSystem.InputAction.CallbackContext context)
        {
            // Each callback sets at most one flag, tested in the order started, performed,
            // canceled.
            if(context.started) { _eventOnStarted = true; }
            else if(context.performed) { _eventOnPerformed = true; }
            else if(context.canceled) { _eventOnCanceled = true; }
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
            // Each flag is cleared before its event is invoked. Within one check, events are
            // raised as started, performed, canceled, whatever order the callbacks arrived in.
            if(_eventOnStarted)
            {
                _eventOnStarted = false;
                OnStarted?.Invoke();
            }
            if(_eventOnPerformed)
            {
                _eventOnPerformed = false;
                OnPerformed?.Invoke();
            }
            if(_eventOnCanceled)
            {
                _eventOnCanceled = false;
                OnCanceled?.Invoke();
            }
        }
    }
}
