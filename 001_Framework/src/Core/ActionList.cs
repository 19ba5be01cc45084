/*
 * Triggers Action components from a serialized list by the name of their GameObject. Both names
 * are trimmed and lowered before comparing, so " Door " matches "door", and every matching entry
 * is triggered, not only the first.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Framework.Core
{
    /// <summary>
    /// A list of Actions
    /// </summary>
    [AddComponentMenu("Framework/Core/ActionList")]
    public class ActionList : MonoBehaviour
    {
        [SerializeField]
        private List<Action> actionList = new List<Action>();

        public void PlayDelayedAction(string actionName)
        {
            PlayActionWithDelay(actionName);
        }

        /// <summary>
        /// The default -1 means each Action uses its own inspector delay. Any other value,
        /// including 0, goes to DelayedAct, where 0 or less fires at once.
        /// </summary>
        public void PlayActionWithDelay(string actionName, float delay = -1)
        {
            foreach(Action action in actionList)
            {
                if(action.gameObject.name.Trim().ToLower() == actionName.Trim().ToLower())
                {
                    if(-1 == delay)
                    {
                        action.ActWithDelay();
                    }
                    else
                    {
                        action.DelayedAct(delay);
                    }
                }
            }
        }

        public void PlayAction(string actionName)
        {
            foreach(Action action in actionList)
            {
                if(action.gameObject.name.Trim().ToLower() == actionName.Trim().ToLower())
                {
                    action.Act();
                }
            }
        }

        
    }
}
