using UnityEngine;
using UnityEngine.Events;
using ScriptableObjectArchitecture;

namespace Framework.VR.WithDependencies.SOArchitecture.Variables
{
    public abstract partial class AbstractVariableWrapper<T, TEvent> : MonoBehaviour where TEvent : UnityEvent<T>
    {
        /// <summary>
        /// Keeps the value the variable holds when the scene starts, and takes the variable's own event
        /// as the one Raise invokes.
        /// </summary>
        private void Awake()
        {
            _valueOnAwake = _var.Value;
            _event = _var.Event;
        }

        /// <summary>
        /// Puts back the value kept at Awake.
        /// </summary>
        public void ResetValue()
        {
            _var.Value = _valueOnAwake;
        }
    }
}
