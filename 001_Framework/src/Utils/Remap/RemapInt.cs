using UnityEngine;
using UnityEngine.Events;

namespace Framework.Utils.Remap
{
    /// <summary>
    /// Remap a int value from a range to another range. Send the value through the <see cref="Remap(int)"/> method.
    /// </summary>
    public class RemapInt : AbstractRemap<int>
    {
        /// <summary>
        /// Remap the value from range domain
        /// </summary>
        /// <param name="value"></param>
        /// <remarks>
        /// The value will be clamped to the given min and max.
        /// </remarks>
        /// <returns>The remaped value</returns>
        public override int Remap(int value)
        {
            // Clamping the input first means out-of-range values map to the ends of the target
            // range.
            value = Mathf.Clamp(value, fromMin, fromMax);
            // The float cast keeps the fraction through the division before rounding. For the
            // range 0..3 mapped to 0..10, an input of 1 gives 3.33, which rounds to 3. Without the
            // cast, integer division would truncate.
            int result = Mathf.RoundToInt(toMin + (value - fromMin) * (float)(toMax - toMin) / (fromMax - fromMin));
            // The rounded result is clamped, so it stays within toMin..toMax.
            result = Mathf.Clamp(result, toMin, toMax);
            OnRemap?.Invoke(result);
            return result;
        }
    }
}
