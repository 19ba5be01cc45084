using UnityEngine;
using UnityEngine.Events;

namespace Framework.Utils.Convert
{
    /// <summary>
    /// This component can be used to convert a Vector2 value to a Float value.
    /// Send the value through the <see cref="Convert(Vector2)"/> method.
    /// </summary>
    public class ConvertVector2ToFloat : MonoBehaviour
    {
        /// <summary>
        /// Enum defining the axis to use when converting the Vector2.
        /// </summary>
        public enum Axis
        {
            x,
            y
        }

        [SerializeField] private float _factor = 1f;
        [SerializeField] private Axis _axis;
        
        /// <summary>
        /// Triggered when the value is converted.
        /// </summary>
        public UnityEvent<float> OnConvert;

        /// <summary>
        /// Converts the Vector2 value to a Float value.
        /// </summary>
        /// <param name="value"></param>
        public void ConvertWithoutReturn(Vector2 value)
        {
            // This gives a void entry point, so the method can be wired as an event listener.
            Convert(value);
        }

        /// <summary>
        /// Converts the Vector2 value to a Float value.
        /// </summary>
        /// <param name="value"></param>
        /// <returns>The converted value.</returns>
        public float Convert(Vector2 value)
        {
            // The default arm gives 0 only for a value outside the defined axes.
            float convertedValue = _axis switch
            {
                Axis.x => value.x,
                Axis.y => value.y,
                _ => 0f,
            };
            // The factor scales the picked component, e.g. y = 4 with factor 0.5 gives 2.
            convertedValue *= _factor;
            // Listeners get exactly the returned value.
            OnConvert?.Invoke(convertedValue);
            return convertedValue;
        }
    }
}
