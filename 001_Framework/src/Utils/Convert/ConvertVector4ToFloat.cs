using UnityEngine;
using UnityEngine.Events;

namespace Framework.Utils.Convert
{
    /// <summary>
    /// This component can be used to convert a Vector4 to a Float.
    /// Send the value through the <see cref="Convert(Vector4)"/> method.
    /// </summary>
    public class ConvertVector4ToFloat : MonoBehaviour
    {
        /// <summary>
        /// Enum defining a Vector4 axis.
        /// </summary>
        public enum Axis
        {
            x,
            y,
            z,
            w
        }

        [SerializeField] private float _factor = 1f;
        [SerializeField] private Axis _axis;
        
        /// <summary>
        /// Triggered when the value is converted.
        /// </summary>
        public UnityEvent<float> OnConvert;

        /// <summary>
        /// Converts the given Vector4 value to a float.
        /// </summary>
        /// <param name="value"></param>
        public void ConvertWithoutReturn(Vector4 value)
        {
            // This gives a void entry point, so the method can be wired as an event listener.
            Convert(value);
        }

        /// <summary>
        /// Converts the given Vector4 value to a float.
        /// </summary>
        /// <param name="value"></param>
        /// <returns>The converted value.</returns>
        public float Convert(Vector4 value)
        {
            // The default arm gives 0 only for a value outside the defined axes.
            float convertedValue = _axis switch
            {
                Axis.x => value.x,
                Axis.y => value.y,
                Axis.z => value.z,
                Axis.w => value.w,
                _ => 0f,
            };
            // The factor scales the picked component, e.g. w = 1 with factor 0.25 gives 0.25.
            convertedValue *= _factor;
            // Listeners get exactly the returned value.
            OnConvert?.Invoke(convertedValue);
            return convertedValue;
        }
    }
}
