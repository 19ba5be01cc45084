/*
 * Reads a GameObject variable asset and forwards its object, and that object's transform, to
 * events wired in the inspector; it invokes _onObjectNull instead when the asset or its value is
 * missing. CheckVariableAndAssign runs on Start, on OnEnable, on both or on neither, set by two
 * flags that default to off. It is public so other events can call it.
 */
using ScriptableObjectArchitecture;
using UnityEngine;
using UnityEngine.Events;

namespace Framework.VR.WithDependencies.SOArchitecture.Variables
{
    public class AssignGameObjectVariable : MonoBehaviour
    {
        [SerializeField]
        private GameObjectVariable _objectVariable = null;
        [SerializeField]
        private bool _checkOnStart = false;
        [SerializeField]
        private bool _checkOnEnable = false;
        [SerializeField]
        private UnityEvent<GameObject> _onGameObjectFound;
        [SerializeField]
        private UnityEvent<Transform> _onTransformFound;
        [SerializeField]
        private UnityEvent _onObjectNull;

        void Start()
        {
            if (_checkOnStart)
            {
                CheckVariableAndAssign();
            }
        }

        /// <summary>
        /// On first activation Unity calls OnEnable before Start, so with both flags set the check
        /// runs twice.
        /// </summary>
        void OnEnable()
        {
            if (_checkOnEnable)
            {
                CheckVariableAndAssign();
            }
        }

        public void CheckVariableAndAssign()
        {
            if (_objectVariable != null && _objectVariable.Value != null)
            {
                _onGameObjectFound?.Invoke(_objectVariable.Value);
                _onTransformFound?.Invoke(_objectVariable.Value.transform);
            }
            else
            {
                _onObjectNull?.Invoke();
            }
        }
    }
}
