using UnityEngine;
using UnityEngine.Events;

namespace Framework.Utils.Convert
{
    /// <summary>
    /// This component can be used to convert a Vector3 value to a Float value.
    /// Send the value through the <see cref="Convert(Vector3)"/> method.
    /// </summary>
    public class ConvertVector3ToFloat : MonoBehaviour
    {
        /// <summary>
        /// Enum defining a Vector3 axis.
        /// </summary>
        public enum Axis
        {
            x,
            y,
            z
        }

        [SerializeField] private float _factor = 1f;
        [SerializeField] private Axis _axis;
        
        /// <summary>
        /// Triggered when the value is converted.
        /// </summary>
        public UnityEvent<float> OnConvert;

        /// <summary>
        /// Converts the Vector3 value to a Float value.
        /// </summary>
        /// <param name="value"></param>
        public void ConvertWithoutReturn(Vector3 value)
        {
            // This gives a void entry point, so the method can be wired as an event listener.
            Convert(value);
        }

        /// <summary>
        /// Converts the Vector3 value to a Float value.
        /// </summary>
        /// <param name="value"></param>
        /// <returns>The converted value.</returns>
        public float Convert(Vector3 value)
        {
            // The default arm gives 0 only for a value outside the defined axes.
            float convertedValue = _axis switch
            {
                Axis.x => value.x,
                Axis.y => value.y,
                Axis.z => value.z,
                _ => 0f,
            };
            // The factor scales the picked component, e.g. z = 3 with factor -1 gives -3.
            convertedValue *= _factor;
            // Listeners get exactly the returned value.
            OnConvert?.Invoke(convertedValue);
            return convertedValue;
        }
    }
}
