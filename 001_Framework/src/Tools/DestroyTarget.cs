/*
 * Exposes Unity's Destroy as public instance methods, so UnityEvents or other scripts can destroy
 * a GameObject or Component. The target is either the one stored in the serialized fields, set in
 * the Inspector or through the two setters, or one passed in directly. The WidthDelay variants
 * pass a delay in seconds on to Destroy.
 */
using UnityEngine;

namespace Framework.Tools
{
    public class DestroyTarget : MonoBehaviour
    {
        #region Fields

        [SerializeField]
        private GameObject targetGameObject = default;

        [SerializeField]
        private Component targetComponent = default;

        #endregion Fields

        #region Methods

        public void SetTargetGameObject(GameObject target)
        {
            targetGameObject = target;
        }

        public void SetTargetComponent(Component target)
        {
            targetComponent = target;
        }

        /// <summary>
        /// Uses whatever targetGameObject holds at call time, so an earlier SetTargetGameObject
        /// call changes what gets destroyed.
        /// </summary>
        public void DestroyGameObject()
        {
            Destroy(targetGameObject);
        }

        public void DestroyGameObject(GameObject target)
        {
            Destroy(target);
        }

        public void DestroyComponent()
        {
            Destroy(targetComponent);
        }

        public void DestroyComponent(Component target)
        {
            Destroy(target);
        }

        public void DestroyGameObjectWidthDelay(float delay)
        {
            Destroy(targetGameObject, delay);
        }

        public void DestroyGameObjectWidthDelay(GameObject target, float delay)
        {
            Destroy(target, delay);
        }

        public void DestroyComponentWidthDelay(float delay)
        {
            Destroy(targetComponent, delay);
        }

        public void DestroyComponentWidthDelay(Component target, float delay)
        {
            Destroy(target, delay);
        }

        #endregion Methods
    }
}
