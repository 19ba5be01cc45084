/*
 * Holds a boolean that can be set from outside and pushes each change to registered listeners.
 * UpdateValue stores the value and then calls OnValueChanged on every listener in the order they
 * were added. Check returns the stored value, and subclasses may override it to compute one
 * instead. The listener list is created in Awake, so AddListener, RemoveListener and UpdateValue
 * need Awake to have run first.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Framework.Timeline.TimeMachine
{
    [AddComponentMenu("Framework/Timeline/TimeMachine/Checker")]
    public class Checker : MonoBehaviour
    {
        [SerializeField] protected bool currentValue = false;
    
        public interface IValueChangeListener
        {
            void OnValueChanged(bool newValue);
        }
    
        private List<IValueChangeListener> listeners;
    
        private void Awake()
        {
            listeners = new List<IValueChangeListener>();
        }
    
        public virtual bool Check()
        {
            return currentValue;
        }
    
        public void UpdateValue(bool newValue)
        {
            currentValue = newValue;
            NotifyListenersValueChanged();
        }
    
        public void AddListener(IValueChangeListener oneListener)
        {
            // Null and duplicate listeners are ignored, so a listener is told at most once per
            // change.
            if (oneListener != null && !listeners.Contains(oneListener))
            {
                listeners.Add(oneListener);
            }
        }
    
        public void RemoveListener(IValueChangeListener oneListener)
        {
            if (oneListener != null && listeners.Contains(oneListener))
            {
                listeners.Remove(oneListener);
            }
        }
    
        private void NotifyListenersValueChanged()
        {
            // Listeners receive the stored field, not a fresh Check() result.
            foreach (IValueChangeListener listener in listeners)
            {
                listener.OnValueChanged(currentValue);
            }
        }
    }
}
