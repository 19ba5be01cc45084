using UnityEngine;
using UnityEngine.Events;

namespace Framework.Utils.Remap
{
    /// <summary>
    /// Remaps a float value from a range to another range.
    /// Send the value through the <see cref="Remap(float)"/> method.
    /// </summary>
    public class RemapFloat : AbstractRemap<float>
    {
        /// <summary>
        /// Remap the value from range domain
        /// </summary>
        /// <param name="value"></param>
        /// <remarks>
        /// The value will be clamped to the given min and max.
        /// </remarks>
        /// <returns>The remaped value</returns>
        public override float Remap(float value)
        {
            // Clamping the input first means out-of-range values map to the ends of the target
            // range.
            value = Mathf.Clamp(value, fromMin, fromMax);
            // This is a linear mapping. For the range 0..10 mapped to 0..100, an input of 2.5
            // gives 25.
            float result = toMin + (value - fromMin) * (toMax - toMin) / (fromMax - fromMin);
            // The result is clamped again, so the output stays inside toMin..toMax.
            result = Mathf.Clamp(result, toMin, toMax);
            OnRemap?.Invoke(result);
            return result;
        }
    }
}
