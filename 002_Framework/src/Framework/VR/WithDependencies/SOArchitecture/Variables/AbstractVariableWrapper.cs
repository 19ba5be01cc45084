/*
 * Generic component base that ties a scene object to a BaseVariable<T, TEvent> asset. On Start it
 * raises _event with the variable's value when _raiseOnStart is set, and on destruction it calls
 * ResetValue when _resetValueOnStop is set; both flags default to true.
 */
using UnityEngine;
using UnityEngine.Events;
using ScriptableObjectArchitecture;

namespace Framework.VR.WithDependencies.SOArchitecture.Variables
{
    public abstract partial class AbstractVariableWrapper<T, TEvent> : MonoBehaviour where TEvent : UnityEvent<T>
    {
        private T _valueOnAwake;
        [SerializeField]
        private bool _raiseOnStart = true;
        [SerializeField]
        private bool _resetValueOnStop = true;
        [SerializeField]
        private BaseVariable<T, TEvent> _var = null;

        private TEvent _event;

        private void Start()
        {
            if (_raiseOnStart)
            {
                Raise();
            }
        }

        private void OnDestroy()
        {
            if (_resetValueOnStop)
            {
                ResetValue();
            }
        }

        public void Raise()
        {
            if (_event != null)
            {
                // Reads the variable's value at the moment of the call.
                _event.Invoke(_var.Value);
            }
        }
    }
}
