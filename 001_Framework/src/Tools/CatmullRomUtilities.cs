/*
 * Evaluates a Catmull-Rom spline through a point array at a global parameter t from 0 to 1, giving
 * either a position or a unit tangent. Both public methods call CalculateParameters, which clamps
 * t, picks the segment between two neighbouring points, finds the local parameter and builds
 * halved end tangents from the neighbours. CalculatePosition and CalculateTangent then apply the
 * cubic Hermite basis or its derivative.
 */
using UnityEngine;

namespace Framework.Tools
{
    public static class CatmullRomUtilities
    {
        #region Methods

        public static Vector3 EvaluateTangent(Vector3[] points, float t)
        {
            Vector3 p0, p1, m0, m1;
            float relativeT;
            CalculateParameters(points, t, out p0, out p1, out m0, out m1, out relativeT);
            return CalculateTangent(p0, p1, m0, m1, relativeT);
        }

        public static Vector3 Evaluate(Vector3[] points, float t)
        {
            Vector3 p0, p1, m0, m1;
            float relativeT;
            CalculateParameters(points, t, out p0, out p1, out m0, out m1, out relativeT);
            return CalculatePosition(p0, p1, m0, m1, relativeT);
        }

        private static void CalculateParameters(Vector3[] points, float t, out Vector3 p0, out Vector3 p1, out Vector3 m0, out Vector3 m1, out float relativeT)
        {
            t = Mathf.Clamp01(t);
            // Example: five points and t = 0.6 give 2.4, so i = 2 and relativeT = 0.4, with p0 =
            // points[2], p1 = points[3], m0 = (points[3] - points[1]) / 2 and m1 = (points[4] -
            // points[2]) / 2.
            float biSplinePoint = t * (points.Length - 1);

            int i = Mathf.FloorToInt(biSplinePoint);

            relativeT = biSplinePoint - i;

            p0 = points[i];
            // At t = 1, i is the last index, so p1 repeats p0 and relativeT is 0, giving the final
            // point.
            p1 = points[i == points.Length - 1 ? i : i + 1];

            // get tangents for p0 and p1
            if (i == 0)
            { // first point
                m0 = p1 - p0;
            }
            else
            {
                m0 = p1 - points[i - 1];
            }

            if (i < points.Length - 2)
            {
                // i + 2 is always below Length in this branch, so the modulo never wraps. This is
                // the usual tangent at p1, the point after it minus p0.
                m1 = points[(i + 2) % points.Length] - p0;
            }
            else
            {
                m1 = p1 - p0;
            }

            m0 = m0 * 0.5f;
            m1 = m1 * 0.5f;
        }

        private static Vector3 CalculatePosition(Vector3 start, Vector3 end, Vector3 tanPoint1, Vector3 tanPoint2, float t)
        {
            return (2.0f * t * t * t - 3.0f * t * t + 1.0f) * start + (t * t * t - 2.0f * t * t + t) * tanPoint1 + (-2.0f * t * t * t + 3.0f * t * t) * end + (t * t * t - t * t) * tanPoint2;
        }

        private static Vector3 CalculateTangent(Vector3 start, Vector3 end, Vector3 tanPoint1, Vector3 tanPoint2, float t)
        {
            return ((6.0f * t * t - 6.0f * t) * start + (3.0f * t * t - 4.0f * t + 1.0f) * tanPoint1 + (-6.0f * t * t + 6.0f * t) * end + (3.0f * t * t - 2.0f * t) * tanPoint2).normalized;
        }

        private static Vector3 NormalFromTangent(Vector3 tangent)
        {
            // Crossing with world up gives a horizontal perpendicular, which is normalized and
            // then halved to length 0.5; a tangent parallel to up gives zero.
            return Vector3.Cross(tangent, Vector3.up).normalized / 2;
        }

        #endregion Methods
    }
}
