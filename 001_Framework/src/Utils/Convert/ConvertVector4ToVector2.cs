using UnityEngine;
using UnityEngine.Events;

namespace Framework.Utils.Convert
{
    /// <summary>
    /// This component can be used to convert a Vector4 value to a Vector2 value.
    /// Send the value through the <see cref="Convert(Vector4)"/> method.
    /// </summary>
    public class ConvertVector4ToVector2 : MonoBehaviour
    {
        /// <summary>
        /// Enum defining a Vector4 axis.
        /// </summary>
        public enum Axis
        {
            /// <summary>
            /// The name lists the source components in output order: wx puts w in the output's x.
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
            wx,
            xw,
            wy,
            yw,
            wz,
            zw,
            /// <summary>
            /// Together the members cover every ordered pair of x, y, z and w.
            /// </summary>
            ww,
        }

        [SerializeField] private Vector2 _factor = new Vector2(1f, 1f);
        [SerializeField] private Axis _axis;

        /// <summary>
        /// Triggered when the value is converted.
        /// </summary>
        public UnityEvent<Vector2> OnConvert;

        /// <summary>
        /// Converts the Vector4 value to a Vector2 value.
        /// </summary>
        /// <param name="value"></param>
        public void ConvertWithoutReturn(Vector4 value)
        {
            // This gives a void entry point, so the method can be wired as an event listener.
            Convert(value);
        }

        /// <summary>
        /// Converts the Vector4 value to a Vector2 value.
        /// </summary>
        /// <param name="value"></param>
        /// <returns>The converted value.</returns>
        public Vector2 Convert(Vector4 value)
        {
            // The default arm gives zero only for a value outside the defined pairs.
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
                Axis.wx => new Vector2(value.w, value.x),
                Axis.xw => new Vector2(value.x, value.w),
                Axis.wy => new Vector2(value.w, value.y),
                Axis.yw => new Vector2(value.y, value.w),
                Axis.wz => new Vector2(value.w, value.z),
                Axis.zw => new Vector2(value.z, value.w),
                Axis.ww => new Vector2(value.w, value.w),
                _ => Vector2.zero,
            };
            // Vector2 multiplication is per component, e.g. (1, 8) with factor (2, 0.5) gives (2,
            // 4).
            convertedValue *= _factor;
            // Listeners get exactly the returned value.
            OnConvert?.Invoke(convertedValue);
            return convertedValue;
        }
    }
}
