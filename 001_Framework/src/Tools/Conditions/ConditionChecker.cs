/*
 * Base for components that test a condition and raise one of two UnityEvents with the result.
 * Subclasses implement CheckConditions and call OnModification after their inputs change.
 * ExecuteCheck runs the test and invokes either the fulfilled or the failed event. OnModification
 * runs ExecuteCheck only when the check-after-every-modification option is on.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Framework.Tools.Conditions
{
    public abstract class ConditionChecker : MonoBehaviour
    {
        public UnityEvent OnConditionsFullfilled;
        public UnityEvent OnConditionsFailed;

        [Header("Options")]
        [SerializeField] private bool _checkAfterEveryModification;

        public abstract bool CheckConditions();
        
        protected virtual void OnModification()
        {
            if (_checkAfterEveryModification)
            {
                ExecuteCheck();
            }
        }
        
        public void ExecuteCheck()
        {
            if (CheckConditions())
            {
                OnConditionsFullfilled?.Invoke();
            }
            else
            {
                OnConditionsFailed?.Invoke();
            }
        }
    }
}
