/*
 * Condition that passes once every required string has been received. SetValue and RemoveValue add
 * a string to a set or remove it, then report a modification to the base class.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Framework.Tools.Conditions
{
    public class StringListConditionChecker : ConditionChecker
    {
        [Header("String Conditions")]
        [SerializeField] private List<string> _requiredValues;
        
        private HashSet<string> _receivedValues = new HashSet<string>();

        public override bool CheckConditions()
        {
            // With fewer received values than required entries, some entry must be missing, so the
            // test fails without scanning.
            if (_requiredValues.Count > _receivedValues.Count)
            {
                return false;
            }
            
            int matching = 0;
            
            for (int i = 0; i < _requiredValues.Count; i++)
            {
                if (_receivedValues.Contains(_requiredValues[i]))
                {
                    matching += 1;
                }
            }

            // Extra received values do not matter: required {a,b} with received {a,b,c} passes. An
            // empty required list always passes.
            return matching == _requiredValues.Count;
        }

        public void SetValue(string value)
        {
            if (!_receivedValues.Contains(value))
            {
                _receivedValues.Add(value);
            }
            
            // Reported even when the set did not change, for example when a duplicate value is
            // added.
            OnModification();
        }

        public void RemoveValue(string value)
        {
            if (_receivedValues.Contains(value))
            {
                _receivedValues.Remove(value);
            }
            
            OnModification();
        }
    }
}
