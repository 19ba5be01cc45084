/*
 * Routes one incoming call to one of two serialized UnityEvents, based on a condition each
 * subclass supplies through EvaluateCondtion.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Framework.VR.WithDependencies.SOArchitecture
{
    public abstract class AbstractConditionalEvent : MonoBehaviour
    {
        #region tool variables
        [SerializeField, HideInInspector] UnityEvent _condValidEventToRelay;
        [SerializeField, HideInInspector] UnityEvent _condInvalidEventToRelay;
        #endregion
        
        public abstract bool EvaluateCondtion();

        /// <summary>
        /// Evaluates the condition once per call, then invokes exactly one of the two relay events.
        /// </summary>
        public void OnEvent()
        {
            if (EvaluateCondtion()) _condValidEventToRelay?.Invoke();
            else _condInvalidEventToRelay?.Invoke();
        }
    }
}
