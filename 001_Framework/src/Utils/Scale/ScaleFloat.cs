using UnityEngine;
using UnityEngine.Events;

namespace Framework.Utils.Scale
{
    /// <summary>
    /// Multiplies a float by _factor, optionally by the frame's delta time, and raises OnScale with
    /// the result.
    /// </summary>
    public class ScaleFloat : MonoBehaviour
    {
        public enum TimeDeltaFactor
        {
            none = 0x0,
            deltaTime = 0x1,
            fixedDeltaTime = 0x2,
        }

        [SerializeField] private float _factor = 1f;
        [SerializeField, Tooltip("If you want to scale the value with Time.deltaTime/fixedDeltaTime")] private TimeDeltaFactor _timeDeltaFactor = default;

        public UnityEvent<float> OnScale;

        /// <summary>
        /// Scale the value minus the return value. For example, Scale the rb.AddForce(ScaleFloat(posY));
        /// </summary>
        /// <param name="value"></param>
        public void ScaleWithoutReturn(float value)
        {
            Scale(value);
        }

        /// <summary>
        /// Scales the value using the factor. Available inside the Inspector and to the Event Use
        /// </summary>
        /// <param name="value"></param>
        public float Scale(float value)
        {
            float result = value * _factor;

            // Time.fixedDeltaTime is the configured physics step whichever update calls this;
            // Time.deltaTime depends on the calling phase.
            if (TimeDeltaFactor.fixedDeltaTime == _timeDeltaFactor)
            {
                result *= Time.fixedDeltaTime;
            }
            else if (TimeDeltaFactor.deltaTime == _timeDeltaFactor)
            {
                result *= Time.deltaTime;
            }

            OnScale?.Invoke(result);
            return result;
        }
    }
}
