using UnityEngine;
using UnityEngine.Events;

namespace Framework.Utils.Convert
{
    /// <summary>
    /// This component can be used to convert a Vector3 value to a Vector2 value.
    /// Send the value through the <see cref="Convert(Vector3)"/> method.
    /// </summary>
    public class ConvertVector3ToVector2 : MonoBehaviour
    {
        /// <summary>
        /// Enum defining a Vector3 axis.
        /// </summary>
        public enum Axis
        {
            /// <summary>
            /// The name lists the source components in output order: yx puts y in the output's x.
            /// </summary>
            xy,
            yx,
            xz,
            zx,
            zy,
            yz,
            xx,
            yy,
            zz,
        }

        [SerializeField] private Vector2 _factor = new Vector2(1f, 1f);
        [SerializeField] private Axis _axis;
        
        /// <summary>
        /// Triggered when the value is converted.
        /// </summary>
        public UnityEvent<Vector2> OnConvert;

        /// <summary>
        /// Converts the Vector3 value to a Vector2 value.
        /// </summary>
        /// <param name="value"></param>
        public void ConvertWithoutReturn(Vector3 value)
        {
            // This gives a void entry point, so the method can be wired as an event listener.
            Convert(value);
        }

        /// <summary>
        /// Converts the Vector3 value to a Vector2 value.
        /// </summary>
        /// <param name="value"></param>
        /// <returns>The converted value.</returns>
        public Vector2 Convert(Vector3 value)
        {
            // Repeated names such as xx copy one component into both outputs. The default arm
            // gives zero only for a value outside the defined pairs.
            Vector2 convertedValue = _axis switch
            {
                Axis.xy => new Vector2(value.x, value.y),
                Axis.yx => new Vector2(value.y, value.x),
                Axis.xz => new Vector2(value.x, value.z),
                Axis.zx => new Vector2(value.z, value.x),
                Axis.zy => new Vector2(value.z, value.y),
                Axis.yz => new Vector2(value.y, value.z),
                Axis.xx => new Vector2(value.x, value.x),
                Axis.yy => new Vector2(value.y, value.y),
                Axis.zz => new Vector2(value.z, value.z),
                _ => Vector2.zero,
            };

            // Vector2 multiplication is per component, e.g. (3, 4) with factor (2, 0.5) gives (6,
            // 2).
            convertedValue *= _factor;
            // Listeners get exactly the returned value.
            OnConvert?.Invoke(convertedValue);
            return convertedValue;
        }
    }
}
