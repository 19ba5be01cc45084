using UnityEngine;
using UnityEngine.Events;

namespace Framework.Utils.Scale
{
    /// <summary>
    /// Scales a Vector3 value by a given factor.
    /// Send the value through the <see cref="Scale(Vector3)"/> method.
    /// </summary>
    public class ScaleVector3 : MonoBehaviour
    {
        public enum TimeDeltaFactor
        {
            none,
            deltaTime,
            fixedDeltaTime
        }

        [SerializeField, Tooltip("If you want to scale the value with Time.deltaTime/fixedDeltaTime")] private TimeDeltaFactor _timeDeltaFactor;
        [SerializeField] private Vector3 _factor = new Vector3(1f, 1f, 1f);

        /// <summary>
        /// Triggered when the value is scaled.
        /// </summary>
        public UnityEvent<Vector3> OnScale;

        /// <summary>
        /// Scales the value.
        /// </summary>
        /// <param name="value"></param>
        public void ScaleWithoutReturn(Vector3 value)
        {
            // This gives a void entry point, so the method can be wired as an event listener.
            Scale(value);
        }

        /// <summary>
        /// Scales the value.
        /// </summary>
        /// <param name="value"></param>
        /// <returns>The scaled value.</returns>
        public Vector3 Scale(Vector3 value)
        {
            // Each component is multiplied by its own factor, e.g. (2, 3, 4) with factor (1, 0.5,
            // 2) gives (2, 1.5, 8).
            Vector3 scaledValue = new Vector3(value.x * _factor.x, value.y * _factor.y, value.z * _factor.z);

            // The frame-time factor is applied after the per-axis factor. With deltaTime 0.02, (2,
            // 1.5, 8) becomes (0.04, 0.03, 0.16). The value is then a per-frame amount and changes
            // with frame rate.
            if(_timeDeltaFactor == TimeDeltaFactor.fixedDeltaTime)
            {
                scaledValue *= Time.fixedDeltaTime;
            }
            else if(_timeDeltaFactor == TimeDeltaFactor.deltaTime)
            {
                scaledValue *= Time.deltaTime;
            }

            // The event gets the same value that is returned, including the time factor.
            OnScale?.Invoke(scaledValue);
            return scaledValue;
        }
    }
}
