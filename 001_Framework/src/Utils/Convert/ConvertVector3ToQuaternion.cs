using UnityEngine;
using UnityEngine.Events;

namespace Framework.Utils.Convert
{
    /// <summary>
    /// This component can be used to convert a Vector3 to a Quaternion.
    /// Send the value through the <see cref="Convert(Vector3)"/> method.
    /// </summary>
    public class ConvertVector3ToQuaternion : MonoBehaviour
    {
        [SerializeField] private Vector3 _upVector = Vector3.up;
        
        /// <summary>
        /// Triggered when the value is converted.
        /// </summary>
        public UnityEvent<Quaternion> OnConvert;

        /// <summary>
        /// Converts the Vector3 value to a Quaternion.
        /// </summary>
        /// <param name="value"></param>
        public void ConvertWithoutReturn(Vector3 value)
        {
            // This gives a void entry point, so the method can be wired as an event listener.
            Convert(value);
        }

        /// <summary>
        /// Converts the Vector3 value to a Quaternion.
        /// </summary>
        /// <param name="value"></param>
        /// <returns>The converted value.</returns>
        public Quaternion Convert(Vector3 value)
        {
            // The input is used as the forward direction and the up vector sets the roll. A zero
            // input, or one parallel to up, has no unique rotation.
            Quaternion quaternion = Quaternion.LookRotation(value, _upVector);
            // Listeners get exactly the returned rotation.
            OnConvert?.Invoke(quaternion);
            return quaternion;
        }
    }
}
