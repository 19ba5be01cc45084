/*
 * Raises a Vector3GameEvent on demand with either a reference Transform's position or a fixed
 * vector. Nothing happens when no event is assigned.
 */
using ScriptableObjectArchitecture;
using UnityEngine;

namespace Framework.VR.WithDependencies.SOArchitecture
{
    public class Vector3GameEventRelay : MonoBehaviour
    {
        [SerializeField] private Transform _referenceTransform;
        [SerializeField] private Vector3GameEvent _event;

        [SerializeField] private Vector3 _v3ToRelay = Vector3.zero;
        [Header("Settings"), SerializeField] private bool _useReferenceWorldPosition = true;

        public void Raise()
        {
            if (_event != null)
            {
                // An assigned Transform takes precedence over _v3ToRelay. Its position is read at
                // call time, as world or local position depending on _useReferenceWorldPosition.
                if (_referenceTransform != null)
                {
                    _event.Raise(_useReferenceWorldPosition ?
                        _referenceTransform.position : _referenceTransform.localPosition);
                }
                else _event.Raise(_v3ToRelay);
            }
        }
    }
}
