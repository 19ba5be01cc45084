using UnityEngine;
using UnityEngine.Events;

namespace Framework.Utils.Remap
{
    /// <summary>
    /// Remaps a value from a range to another range. Send the value through the <see cref="Remap(T)"/> method.
    /// </summary>
    /// <typeparam name="T">The type of the value to be remapped.</typeparam>
    public abstract class AbstractRemap<T> : MonoBehaviour
    {
        /// <summary>
        /// Subclasses clamp the input to fromMin..fromMax and the result to toMin..toMax, so these
        /// pairs define both the mapping and its limits.
        /// </summary>
        [SerializeField] protected T fromMin;
        [SerializeField] protected T fromMax;
        [SerializeField] protected T toMin;
        [SerializeField] protected T toMax;

        /// <summary>
        /// Triggered when the value is remapped.
        /// </summary>
        public UnityEvent<T> OnRemap;

        /// <summary>
        /// Remap the given value.
        /// </summary>
        /// <param name="value"></param>
        /// <remarks>
        /// The value will be clamped to the given min and max.
        /// </remarks>
        /// <returns>The remapped value.</returns>
        public abstract T Remap(T value);
    }
}
