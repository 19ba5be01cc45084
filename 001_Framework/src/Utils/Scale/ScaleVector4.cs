using UnityEngine;
using UnityEngine.Events;

namespace Framework.Utils.Scale
{
    /// <summary>
    /// Scales a Vector4 value by a given factor.
    /// Send the value through the <see cref="Scale(Vector4)"/> method.
    /// </summary>
    public class ScaleVector4 : MonoBehaviour
    {
        public enum TimeDeltaFactor
        {
            none,
            deltaTime,
            fixedDeltaTime
        }

        [SerializeField, Tooltip("If you want to scale the value with Time.deltaTime/fixedDeltaTime")] private TimeDeltaFactor _timeDeltaFactor;
        [SerializeField] private Vector4 _factor = new Vector4(1f, 1f, 1f, 1f);

        /// <summary>
        /// Triggered when the value is scaled.
        /// </summary>
        public UnityEvent<Vector4> OnScale;

        /// <summary>
        /// Scales the value.
        /// </summary>
        /// <param name="value"></param>
        public void ScaleWithoutReturn(Vector4 value)
        {
            // This gives a void entry point, so the method can be wired as an event listener.
            Scale(value);
        }

        /// <summary>
        /// Scales the value.
        /// </summary>
        /// <param name="value"></param>
        /// <returns>The scaled value.</returns>
        public Vector4 Scale(Vector4 value)
        {
            // Each of the four components is multiplied by its own factor, e.g. (1, 2, 3, 4) with
            // factor (2, 2, 1, 0) gives (2, 4, 3, 0).
            Vector4 scaledValue = new Vector4(value.x * _factor.x, value.y * _factor.y, value.z * _factor.z, value.w * _factor.w);

            // The frame-time factor is applied after the per-axis factor. With fixedDeltaTime
            // 0.02, (2, 4, 3, 0) becomes (0.04, 0.08, 0.06, 0).
            if (_timeDeltaFactor == TimeDeltaFactor.fixedDeltaTime)
            {
                scaledValue *= Time.fixedDeltaTime;
            }
            else if (_timeDeltaFactor == TimeDeltaFactor.deltaTime)
            {
                scaledValue *= Time.deltaTime;
            }

            // Listeners get exactly the returned value, after time scaling.
            OnScale?.Invoke(scaledValue);
            return scaledValue;
        }
    }
}
