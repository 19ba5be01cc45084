using UnityEngine;
using ScriptableObjectArchitecture;
using System.Collections.Generic;

namespace Framework.VR.WithDependencies.SOArchitecture.Variables
{
    public abstract partial class AbstractCollectionWrapper<T> : MonoBehaviour
    {
        /// <summary>
        /// Keeps a copy of the items the collection holds when the scene starts.
        /// </summary>
        private void Awake()
        {
            _valuesOnAwake = new List<T>(_var);
        }

        /// <summary>
        /// Puts back the items kept at Awake, in their order.
        /// </summary>
        public void ResetValue()
        {
            _var.Clear();
            foreach (var item in _valuesOnAwake)
            {
                _var.Add(item);
            }
        }
    }
}
