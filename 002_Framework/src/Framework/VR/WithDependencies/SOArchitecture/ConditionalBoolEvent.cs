/*
 * Supplies the base relay's condition by reading the current value of the assigned BoolVariable
 * asset on each call.
 */
using ScriptableObjectArchitecture;
using UnityEngine;

namespace Framework.VR.WithDependencies.SOArchitecture
{
    public class ConditionalBoolEvent : AbstractConditionalEvent
    {
        [SerializeField] private BoolVariable _boolCondition;

        public override bool EvaluateCondtion()
        {
            return _boolCondition.Value;
        }
    }
}
