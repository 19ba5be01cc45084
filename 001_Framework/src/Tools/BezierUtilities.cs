/*
 * Evaluates Bezier curves by repeated linear interpolation: each degree blends two evaluations of
 * the degree below, so QuadraticCurve builds on Lerp, CubicCurve on QuadraticCurve and
 * QuarticCurve on CubicCurve. RecursiveCurve picks the fixed-degree method by point count and
 * splits longer arrays itself before blending the two results with Lerp.
 */
using System.Linq;
using UnityEngine;

namespace Framework.Tools
{
    public static class BezierUtilities
    {
        #region Methods

        /// <summary>
        /// t is not clamped, so values outside 0 to 1 extrapolate along the line; t = 2 gives a +
        /// 2(b - a).
        /// </summary>
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return a + (b - a) * t;
        }

        public static Vector3 QuadraticCurve(Vector3 a, Vector3 b, Vector3 c, float t)
        {
            var p0 = Lerp(a, b, t);
            var p1 = Lerp(b, c, t);
            return Lerp(p0, p1, t);
        }

        public static Vector3 CubicCurve(Vector3 a, Vector3 b, Vector3 c, Vector3 d, float t)
        {
            var p0 = QuadraticCurve(a, b, c, t);
            var p1 = QuadraticCurve(b, c, d, t);
            return Lerp(p0, p1, t);
        }

        public static Vector3 QuarticCurve(Vector3 a, Vector3 b, Vector3 c, Vector3 d, Vector3 e, float t)
        {
            var p0 = CubicCurve(a, b, c, d, t);
            var p1 = CubicCurve(b, c, d, e, t);
            return Lerp(p0, p1, t);
        }

        public static Vector3 RecursiveCurve(Vector3[] points, float t)
        {
            if (points.Length == 1)
            {
                return points[0];
            }
            if (points.Length == 2)
            {
                return Lerp(points[0], points[1], t);
            }
            if (points.Length == 3)
            {
                return QuadraticCurve(points[0], points[1], points[2], t);
            }
            if (points.Length == 4)
            {
                return CubicCurve(points[0], points[1], points[2], points[3], t);
            }
            if (points.Length == 5)
            {
                return QuarticCurve(points[0], points[1], points[2], points[3], points[4], t);
            }
            if (points.Length > 5)
            {
                // For n points the two halves are points 0..n-2 and 1..n-1, each recursing until
                // five points remain, so the number of calls roughly doubles with every extra
                // point.
                var p0 = RecursiveCurve(points.Take(points.Length - 1).ToArray(), t);
                var p1 = RecursiveCurve(points.Skip(1).Take(points.Length - 1).ToArray(), t);
                return Lerp(p0, p1, t);
            }
            // Reached only by an empty array, which yields the origin.
            return Vector3.zero;
        }

        #endregion Methods
    }
}
