// Stand-in for UnityEngine.InputSystem: an action's callback context carries its phase and value.
namespace UnityEngine.InputSystem
{
    public enum InputActionPhase
    {
        Disabled,
        Waiting,
        Started,
        Performed,
        Canceled
    }

    public sealed class InputAction
    {
        public struct CallbackContext
        {
            private readonly object _value;

            /// <summary>
            /// The context a PlayerInput callback receives for one phase of an action.
            /// </summary>
            public CallbackContext(InputActionPhase phase, object value)
            {
                this.phase = phase;
                _value = value;
            }

            public InputActionPhase phase { get; }

            public bool started => phase == InputActionPhase.Started;

            public bool performed => phase == InputActionPhase.Performed;

            public bool canceled => phase == InputActionPhase.Canceled;

            public TValue ReadValue<TValue>() where TValue : struct
            {
                return _value is TValue value ? value : default;
            }
        }
    }
}
