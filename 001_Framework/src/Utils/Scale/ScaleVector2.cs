using UnityEngine;
using UnityEngine.Events;

namespace Framework.Utils.Scale
{
    /// <summary>
    /// Same as ScaleFloat but with a separate factor for x and y.
    /// </summary>
    public class ScaleVector2 : MonoBehaviour
    {
        public enum TimeDeltaFactor
        {
            none = 0x0,
            deltaTime = 0x1,
            fixedDeltaTime = 0x2,
        }

        [SerializeField] private Vector2 _factor = new Vector2(1f, 1f);
        [SerializeField, Tooltip("If you want to scale the value with Time.deltaTime/fixedDeltaTime")] private TimeDeltaFactor _timeDeltaFactor = default;

        public UnityEvent<Vector2> OnScale;
        /// <summary>
        /// Scale the value minus the return value. For example, Scale the rb.AddForce(ScaleVector2(posY));
        /// </summary>
        /// <param name="value"></param>
        public void ScaleWithoutReturn(Vector2 value)
        {
            Scale(value);
        }

        /// <summary>
        /// Scales the value using the factor on x and Y. Available inside the Inspector and to the Event Use
        /// </summary>
        /// <param name="value"></param>
        public Vector2 Scale(Vector2 value)
        {
            // Component-wise product; for example (2, 3) with factor (1, 0.5) gives (2, 1.5)
            // before any delta time.
            Vector2 result = new Vector2(value.x * _factor.x, value.y * _factor.y);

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
