/*
 * Combines every Checker on this object and its children into a logical AND. Start collects them
 * without itself, subscribes to each one and computes the first value. After that, any child
 * change recomputes the stored value, and OnDestroy unsubscribes. Recomputing writes the field
 * directly, so listeners of the composite itself are not called.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Framework.Timeline.TimeMachine
{
    [AddComponentMenu("Framework/Timeline/TimeMachine/CheckerComposite")]
    public class CheckerComposite : Checker, Checker.IValueChangeListener
    {
        private List<Checker> checkers = new List<Checker>();
    
        private void Start()
        {
            checkers = new List<Checker>();
            Checker[] childCheckers = GetComponentsInChildren<Checker>();
            foreach (Checker checker in childCheckers)
            {
                // GetComponentsInChildren also returns this component, so it is skipped to avoid
                // listening to and checking itself.
                if (this != checker)
                {
                    checkers.Add(checker);
                    checker.AddListener(this);
                }
            }
            UpdateCurrentValue();
        }
    
        private void OnDestroy()
        {
            foreach (Checker checker in checkers)
            {
                checker.RemoveListener(this);
            }
        }
    
        public override bool Check()
        {
            // Stops at the first failing child and returns true when there are no children, for
            // example when nothing else is attached.
            foreach (Checker checker in checkers)
            {
                if (!checker.Check())
                {
                    return false;
                }
            }
            return true;
        }
    
        public void OnValueChanged(bool newValue)
        {
            UpdateCurrentValue();
        }
    
        private void UpdateCurrentValue()
        {
            currentValue = Check();
        }
    }
}
