/*
 * Caches the Rigidbodies on this object and its active children once in Awake, then sets
 * isKinematic on all of them together; bodies added later are not included.
 */
using UnityEngine;

namespace Framework.Utils
{
    public class RigidbodyHierarchy : MonoBehaviour
    {
        [SerializeField] private bool _isKinematicOnAwake;

        private Rigidbody[] _rigidbodies;

        private void Awake()
        {
            _rigidbodies = GetComponentsInChildren<Rigidbody>();
            SetKinematic(_isKinematicOnAwake);
        }

        public void SetKinematic(bool isKinematic)
        {
            foreach (var item in _rigidbodies)
            {
                item.isKinematic = isKinematic;
            }
        }
    }
}
