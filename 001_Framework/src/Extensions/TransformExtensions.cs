using UnityEngine;

namespace Framework.Extensions
{
    /// <summary>
    /// An extension component for Unity Transform ( https://docs.unity3d.com/ScriptReference/Transform.html )
    /// </summary>
    /// <remarks>
    /// User can use the translate methods to simplify translate calls.
    /// </remarks>
    public static class TransformExtensions
    {
        /// <summary>
        /// Translates in the transform's local space, as Transform.Translate does by default. The
        /// transform is returned so calls can be chained.
        /// </summary>
        public static Transform TranslateX(this Transform transform, float x)
        {
            transform.Translate(new Vector3(x, 0, 0));
            return transform;
        }

        public static Transform TranslateY(this Transform transform, float y)
        {
            transform.Translate(new Vector3(0, y, 0));
            return transform;
        }

        public static Transform TranslateZ(this Transform transform, float z)
        {
            transform.Translate(new Vector3(0, 0, z));
            return transform;
        }
    }

    /// <summary>
    /// An wrapper component to call method from TransformExtensions and be accessible from the inspector editor
    /// </summary>
    /// <remarks>
    /// Use this component to call TransformExtensions methods from the user interface because it can't acces static methods directly
    /// </remarks>
    public class TransformExtensionsWrapper : MonoBehaviour
    {
        /// <summary>
        /// The transform to adress
        /// </summary>
        [SerializeField] private Transform _transform;

        /// <summary>
        /// Falls back to this object's own transform when none is assigned in the inspector.
        /// </summary>
        private void Awake()
        {
            // Assigning in Awake means a _transform set later to null is not filled again.
            if(null == _transform)
            {
                _transform = GetComponent<Transform>();
            }
        }

        /// <summary>
        /// Calls the TransformExtensionss TranslateX with the specified x parameter
        /// </summary>
        /// <param name="x">The horizontal offset</param>
        public void TranslateX(float x)
        {
            TransformExtensions.TranslateX(_transform, x);
        }

        /// <summary>
        /// Calls the TransformExtensionss TranslateY with the specified y parameter
        /// </summary>
        /// <param name="y">The vertical offset</param>
        public void TranslateY(float y)
        {
            TransformExtensions.TranslateY(_transform, y);
        }

        /// <summary>
        /// Calls the TransformExtensionss TranslateZ with the specified z parameter
        /// </summary>
        /// <param name="z">The depth offset</param>
        public void TranslateZ(float z)
        {
            TransformExtensions.TranslateZ(_transform, z);
        }
    }
}
