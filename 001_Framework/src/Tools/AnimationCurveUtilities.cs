/*
 * Clamps time to the span between the curve's first and last key; a curve with no keys makes
 * keys[0] throw.
 */
using UnityEngine;

namespace Framework.Tools
{
    public static class AnimationCurveUtilities
    {
        #region Methods

        public static float ClampToAnimationCurveTime(this AnimationCurve curve, float time)
        {
            return Mathf.Clamp(time, curve.keys[0].time, curve.keys[curve.length - 1].time);
        }

        #endregion Methods
    }
}
