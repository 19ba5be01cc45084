/*
 * Supplies the base relay's condition by comparing a FloatVariable's current value against a fixed
 * threshold, using the comparison chosen from the nested enum.
 */
using ScriptableObjectArchitecture;
using UnityEngine;

namespace Framework.VR.WithDependencies.SOArchitecture
{
    public class ConditionalFloatEvent : AbstractConditionalEvent
    {
        [SerializeField] private FloatVariable _floatVariable;

        [SerializeField] private FloatCondition _condition;
        [SerializeField] private float _valueToCompare;
        
        public override bool EvaluateCondtion()
        {
            // The variable is always the left operand: with LessThan, a value of 2 and
            // _valueToCompare of 3, the result is true. An enum value outside the four cases falls
            // through and yields true.
            switch (_condition)
            {
                case FloatCondition.LessThan: return _floatVariable.Value < _valueToCompare;
                case FloatCondition.LessOrEqualThan: return _floatVariable.Value <= _valueToCompare;
                case FloatCondition.MoreThan: return _floatVariable.Value > _valueToCompare;
                case FloatCondition.MoreOrEqualThan: return _floatVariable.Value >= _valueToCompare;
            }
            return true;
        }
        
        [System.Serializable]
        public enum FloatCondition
        {
            LessThan,
            LessOrEqualThan,
            MoreThan,
            MoreOrEqualThan
        }
    }
}
