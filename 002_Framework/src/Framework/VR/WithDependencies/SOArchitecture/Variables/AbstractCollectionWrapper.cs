/*
 * Generic component base that ties a scene object to a Collection<T> asset. When _resetValueOnStop
 * is true, which is the default, it calls ResetValue as the component is destroyed.
 */
using UnityEngine;
using ScriptableObjectArchitecture;
using System.Collections.Generic;

namespace Framework.VR.WithDependencies.SOArchitecture.Variables
{
    public abstract partial class AbstractCollectionWrapper<T> : MonoBehaviour
    {
        private List<T> _valuesOnAwake;
        [SerializeField]
        private Collection<T> _var = null;
        [SerializeField]
        private bool _resetValueOnStop = true;

        private void OnDestroy()
        {
            if (_resetValueOnStop)
            {
                ResetValue();
            }
        }
    }
}
