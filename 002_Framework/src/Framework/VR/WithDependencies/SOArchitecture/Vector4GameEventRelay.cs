/*
 * Raises a Vector4GameEvent on demand. The vector is built either from a reference Transform's
 * position plus a configurable w, or taken from a fixed Vector4 when no Transform is set.
 */
using ScriptableObjectArchitecture;
using UnityEngine;

namespace Framework.VR.WithDependencies.SOArchitecture
{
    public class Vector4GameEventRelay : MonoBehaviour
    {
        [Header("Option 1"), SerializeField] private Vector4 _v4ToRelay = Vector4.zero;
        /// <summary>
        /// Used only as the w component when a reference Transform is set. With a position of (1,
        /// 2, 3) and the default of 5, the event receives (1, 2, 3, 5).
        /// </summary>
        [SerializeField] private float _w = 5.0f;

        [Header("Option 2"), SerializeField] private Transform _referenceTransform;

        [SerializeField] private Vector4GameEvent _event;

        [Header("Settings"), SerializeField] private bool _useReferenceWorldPosition = true;

        public void Raise()
        {
            if (_event != null)
            {
                if (_referenceTransform != null)
                {
                    var v3 = _useReferenceWorldPosition ? _referenceTransform.position : _referenceTransform.localPosition;
                    var v4 = new Vector4(v3.x, v3.y, v3.z, _w);
                    _event.Raise(v4);
                }
                else _event.Raise(_v4ToRelay); 
            }
        }
    }
}
