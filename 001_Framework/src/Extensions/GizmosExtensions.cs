/*
 * Draws wire shapes with Gizmos lines in a plane spanned by the right vector and forward, the
 * cross product of right and up, so shapes follow any orientation passed in. Arcs start on the
 * forward axis and sweep toward right. A partial arc with a non-negative inner radius is closed by
 * radial edges into a sector or ring piece. Cylinders and boxes are two copies of the flat shape,
 * offset by half the thickness along up and joined by vertical edges.
 */
using UnityEngine;


namespace Framework.Extensions
{
    /// <summary>
    /// An extension component for Unity Gizmos ( https://docs.unity3d.com/ScriptReference/Gizmos.html )
    /// </summary>
    /// <remarks>
    /// User can use these gizmos to display custom shapes in editor, but also during game play
    /// </remarks>
    public static class GizmosExtensions
    {
        /// <summary>
        /// Draws a circle
        /// </summary>
        /// <returns>The last point in world</returns>
        public static Vector3 DrawGizmosCircle(Vector3 pos, Vector3 up, Vector3 right, float radius, int numSegments = 20, float maxAngleRadian = 2 * Mathf.PI, float internalRadius = -1)
        {
            // Points are placed at right·sin(angle) + forward·cos(angle), so angle 0 lies on
            // forward and π/2 on right.
            Vector3 forward = Vector3.Cross(right, up);
            Vector3 prevPoint = pos + forward * radius;
            Vector3 lastPoint = pos;
            // A partial arc with a non-negative inner radius gets its starting radial edge here.
            // The 0.01 margin treats arcs within 0.01 radians of a full turn as full.
            if(internalRadius >= 0.0f && maxAngleRadian < (2*Mathf.PI - 0.01f)) { Gizmos.DrawLine(pos + forward * internalRadius, prevPoint); }
            // numSegments counts points including the start, so numSegments - 1 lines are drawn.
            // With 20 over a full turn the step is 2π/19, and the last line ends back at the
            // start. Below 2, the loop draws nothing.
            float theta = maxAngleRadian / (numSegments - 1);
            for (int i = 0; i < numSegments - 1; i++)
            {
                float currentAngle = (i == numSegments - 1) ? 0 : (i + 1) * theta;
                var circlePoint = new Vector3(Mathf.Sin(currentAngle), 0, Mathf.Cos(currentAngle)) * radius;
                var currentPoint = pos + right * circlePoint.x + forward * circlePoint.z;
                Gizmos.DrawLine(prevPoint, currentPoint);
                prevPoint = currentPoint;
                // On the final point, the matching inner-radius point is kept, so the closing
                // radial edge can be drawn.
                if(i == numSegments - 2)
                {
                    var circleInternalPoint = new Vector3(Mathf.Sin(currentAngle), 0, Mathf.Cos(currentAngle)) * internalRadius;
                    lastPoint = pos + right * circleInternalPoint.x + forward * circleInternalPoint.z;
                }
            }
            // Joins the inner end point to the outer end point, closing the sector or ring piece.
            if(internalRadius >= 0.0f && maxAngleRadian < (2*Mathf.PI - 0.01f)) { Gizmos.DrawLine(lastPoint, prevPoint); }
            // Returns the outer end point of the arc, which DrawWireCylinder uses to join top and
            // bottom.
            return prevPoint;
        }

        /// <summary>
        /// Draws a cylinder
        /// </summary>
        public static void DrawWireCylinder(Vector3 position, Vector3 up, Vector3 right, float thickness, float radius, int numSegments = 20, float maxAngleRadian = 2 * Mathf.PI, float internalRadius = -1)
        {
            // Top and bottom arcs sit half the thickness above and below position along up.
            float halfThickness = thickness * .5f;
            Vector3 forward = Vector3.Cross(right,up);

            Vector3 lastPointTop = DrawGizmosCircle(position + up * halfThickness, up, right, radius, numSegments, maxAngleRadian, internalRadius);
            Vector3 lastPointBottom = DrawGizmosCircle(position - up * halfThickness, up, right, radius, numSegments, maxAngleRadian, internalRadius);

            // draw lines in corners
            Gizmos.DrawLine(position + up * halfThickness + forward * radius, position - up * halfThickness + forward * radius);
            // Side edges at angles 0, π/2, π and 3π/2 appear only where the arc sweeps strictly
            // past them. A 3π/4 arc gets only the forward and right edges, and the closing edge
            // covers its end.
            if(maxAngleRadian > Mathf.PI/2) { Gizmos.DrawLine(position + up * halfThickness + right * radius, position - up * halfThickness + right * radius); }
            if(maxAngleRadian > Mathf.PI) { Gizmos.DrawLine(position + up * halfThickness - forward * radius, position - up * halfThickness - forward * radius); }
            if(maxAngleRadian > 3 * Mathf.PI/2) { Gizmos.DrawLine(position + up * halfThickness - right * radius, position - up * halfThickness - right * radius); }
            if(maxAngleRadian < 2*Mathf.PI - 0.01f)
            {
                // draw closing faces
                Gizmos.DrawLine(lastPointTop, lastPointBottom);
                // With an inner radius of exactly 0 the inner edges meet at the centre, so one
                // line along the axis closes the slice. Larger inner radii get no vertical inner
                // edge.
                if(internalRadius == 0.0f) { Gizmos.DrawLine(position + up * halfThickness, position - up * halfThickness); }
            }
        }

        /// <summary>
        /// Draws a rectangle
        /// </summary>
        public static void DrawGizmosRectangle(Vector3 position, Vector3 up, Vector3 right, float width, float length)
        {
            Vector3 forward = Vector3.Cross(right, up);
            // The rectangle is centred on position, with width along right and length along
            // forward; the four edges go round the corners in order.
            Gizmos.DrawLine(position - right * width / 2 + forward * length / 2, position + right * width / 2 + forward * length / 2);
            Gizmos.DrawLine(position + right * width / 2 + forward * length / 2, position + right * width / 2 - forward * length / 2);
            Gizmos.DrawLine(position + right * width / 2 - forward * length / 2, position - right * width / 2 - forward * length / 2);
            Gizmos.DrawLine(position - right * width / 2 - forward * length / 2, position - right * width / 2 + forward * length / 2);
        }

        /// <summary>
        /// Draws a "thick" rectangle box with 8 corners
        /// </summary>
        public static void DrawWireBox(Vector3 position, Vector3 up, Vector3 right, float width, float length, float thickness)
        {
            float halfThickness = thickness * .5f;
            Vector3 forward = Vector3.Cross(right, up);
            
            // draw both rectangles
            DrawGizmosRectangle(position + up * halfThickness, up, right, width, length);
            DrawGizmosRectangle(position - up * halfThickness, up, right, width, length);

            // draw corners
            Gizmos.DrawLine(position + up * halfThickness + right * width / 2 + forward * length / 2, position - up * halfThickness + right * width / 2 + forward * length / 2);
            Gizmos.DrawLine(position + up * halfThickness - right * width / 2 - forward * length / 2, position - up * halfThickness - right * width / 2 - forward * length / 2);
            Gizmos.DrawLine(position + up * halfThickness + forward * length / 2 - right * width / 2, position - up * halfThickness + forward * length / 2 - right * width / 2);
            Gizmos.DrawLine(position + up * halfThickness - forward * length / 2 + right * width / 2, position - up * halfThickness - forward * length / 2 + right * width / 2);
        }
    }
}
