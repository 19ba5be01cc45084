using System;
using UnityEngine;
using UnityEngine.Events;

namespace Framework.Utils.Convert
{
    /// <summary>
    /// This component can be used to convert a Vector2 value to a Vector3 value.
    /// Send the value through the <see cref="Convert(Vector2)"/> method.
    /// </summary>
    public class ConvertVector2ToVector3 : MonoBehaviour
    {
        /// <summary>
        /// Enum defining a Vector2 axis.
        /// </summary>
        public enum Vector2Axis
        {
            /// <summary>
            /// Each output axis picks an input component or zero. The explicit numbers keep stored
            /// selections stable if members are reordered.
            /// </summary>
            x = 0,
            y = 1,
            zero = 2,
        }

        /// <summary>
        /// Triggered when the value is converted.
        /// </summary>
        public UnityEvent<Vector3> OnConvert;

        [SerializeField] private float _factorX = 1f;
        /// <summary>
        /// With the zero default, every output axis stays 0 until a source is chosen.
        /// </summary>
        [SerializeField] private Vector2Axis _vector3XValue = Vector2Axis.zero;
        [SerializeField] private float _factorY = 1f;
        [SerializeField] private Vector2Axis _vector3YValue = Vector2Axis.zero;
        [SerializeField] private float _factorZ = 1f;
        [SerializeField] private Vector2Axis _vector3ZValue = Vector2Axis.zero;

        [SerializeField, Tooltip("Drag&Drop a Transform if you want to translate the origin")]
        private Transform _relativeDirection;

        /// <summary>
        /// Converts the Vector2 value to a Vector3 value.
        /// </summary>
        /// <param name="value"></param>
        public void ConvertWithoutReturn(Vector2 value)
        {
            // This gives a void entry point, so the method can be wired as an event listener.
            Convert(value);
        }

        /// <summary>
        /// Converts the Vector2 value to a Vector3 value.
        /// </summary>
        /// <param name="value"></param>
        /// <returns>The converted value</returns>
        public Vector3 Convert(Vector2 value)
        {
            float x = 0f;

            // Any source may feed several outputs, e.g. x and z both taking value.x.
            switch (_vector3XValue)
            {
                case Vector2Axis.x:
                    x = value.x; break;
                case Vector2Axis.y:
                    x = value.y; break;
                case Vector2Axis.zero:
                    break;
            }
            // For a zero source the factor has no effect, since the value stays 0.
            x *= _factorX;

            float y = 0f;

            switch (_vector3YValue)
            {
                case Vector2Axis.x:
                    y = value.x; break;
                case Vector2Axis.y:
                    y = value.y; break;
                case Vector2Axis.zero:
                    break;
            }
            y *= _factorY;

            float z = 0f;

            switch (_vector3ZValue)
            {
                case Vector2Axis.x:
                    z = value.x; break;
                case Vector2Axis.y:
                    z = value.y; break;
                case Vector2Axis.zero:
                    break;
            }

            z *= _factorZ;

            // For example, input (2, 3) with X from x, Y zero, Z from y and all factors 1 gives
            // (2, 0, 3).
            Vector3 valueRaw = new Vector3(x, y, z);
            // When a transform is set, the vector is rotated into its orientation, so (0, 0, 1)
            // becomes that transform's forward. Without one, the raw vector is used.
            Vector3 valueFormatted = null != _relativeDirection ? _relativeDirection.TransformDirection(valueRaw) : valueRaw;

            OnConvert?.Invoke(valueFormatted);
            return valueFormatted;
        }
    }
}
