using Framework.Extensions;
using Framework.Tools;
using UnityEngine;
using Xunit;
using Texture = Framework.Tools.Texture;

namespace Tests.Framework
{
    public class HelperTests : EngineTest
    {
        [Fact]
        public void BezierCurvesInterpolateTheirControlPoints()
        {
            Assert.Equal(new Vector3(1, 1, 0), BezierUtilities.QuadraticCurve(Vector3.zero, new Vector3(1, 2, 0), new Vector3(2, 0, 0), 0.5f));
            Assert.Equal(new Vector3(2, 0, 0), BezierUtilities.Lerp(Vector3.zero, Vector3.right, 2f));
            Assert.Equal(new Vector3(5.25f, 3.75f, 2.25f), BezierUtilities.QuadraticCurve(Vector3.zero, new Vector3(1, 2, 0), new Vector3(3, 3, 1), 1.5f));
            var points = new[] { Vector3.zero, Vector3.up, Vector3.one, Vector3.right, Vector3.forward, Vector3.one * 2 };
            Assert.Equal(points[0], BezierUtilities.RecursiveCurve(points, 0f));
            Assert.Equal(points[5], BezierUtilities.RecursiveCurve(points, 1f));
            Assert.Equal(BezierUtilities.Lerp(
                BezierUtilities.QuarticCurve(points[0], points[1], points[2], points[3], points[4], 0.3f),
                BezierUtilities.QuarticCurve(points[1], points[2], points[3], points[4], points[5], 0.3f), 0.3f),
                BezierUtilities.RecursiveCurve(points, 0.3f));
        }

        [Fact]
        public void CatmullRomPassesThroughItsPointsWithUnitTangents()
        {
            var points = new[] { Vector3.zero, new Vector3(1, 1, 0), new Vector3(2, 0, 0) };

            Assert.Equal(points[0], CatmullRomUtilities.Evaluate(points, -1f));
            Assert.Equal(points[1], CatmullRomUtilities.Evaluate(points, 0.5f));
            Assert.Equal(points[2], CatmullRomUtilities.Evaluate(points, 1f));
            Assert.Equal(1f, CatmullRomUtilities.EvaluateTangent(points, 0.25f).magnitude, 4);
        }

        [Fact]
        public void CurveTimeIsClampedToTheKeys()
        {
            var curve = new AnimationCurve(new Keyframe(1, 0), new Keyframe(3, 1));

            Assert.Equal(1f, curve.ClampToAnimationCurveTime(0f));
            Assert.Equal(2f, curve.ClampToAnimationCurveTime(2f));
            Assert.Equal(3f, curve.ClampToAnimationCurveTime(9f));
        }

        [Fact]
        public void SeededRandomizersRepeatAndStayInRange()
        {
            var a = new Randomizer(42);
            var b = new Randomizer(42);
            for (int i = 0; i < 50; i++)
            {
                int index = a.Range(0, 3);
                Assert.Equal(index, b.Range(0, 3));
                Assert.InRange(index, 0, 2);
                var direction = a.Random2dDirection(Mathf.PI / 2);
                Assert.Equal(direction, b.Random2dDirection(Mathf.PI / 2));
                Assert.Equal(1f, direction.magnitude, 4);
                Assert.True(direction.x >= 0 && direction.y >= 0);
                Assert.Equal(a.Rotation(), b.Rotation());
            }
        }

        [Fact]
        public void UnreadableTextureIsCopiedIntoAReadableOne()
        {
            var source = new Texture2D(2, 2);
            source.SetPixel(1, 0, Color.red);
            source.SetPixel(0, 1, Color.clear);
            source.Apply(false, true);

            var copy = Texture.DuplicateAsWritabelReadable(source);

            Assert.False(source.isReadable);
            Assert.True(copy.isReadable);
            Assert.Equal(Color.red, copy.GetPixel(1, 0));
            Assert.Equal(Color.clear, copy.GetPixel(0, 1));
            Assert.Equal(new Color(0, 0, 0, 0), copy.GetPixel(0, 0));
        }

        [Fact]
        public void GizmoShapesDrawTheirEdges()
        {
            GizmosExtensions.DrawGizmosRectangle(Vector3.zero, Vector3.up, Vector3.right, 2, 4);
            Assert.Equal(4, Gizmos.Lines.Count);
            Assert.Equal((new Vector3(-1, 0, 2), new Vector3(1, 0, 2)), Gizmos.Lines[0]);

            Gizmos.Lines.Clear();
            var last = GizmosExtensions.DrawGizmosCircle(Vector3.zero, Vector3.up, Vector3.right, 1, 5);
            Assert.Equal(4, Gizmos.Lines.Count);
            Near(Vector3.forward, last);

            Gizmos.Lines.Clear();
            GizmosExtensions.DrawWireCylinder(Vector3.zero, Vector3.up, Vector3.right, 2, 1, 5, Mathf.PI, 0);
            // Two half circles with their two radial edges each, two vertical edges, the closing face and the axis.
            Assert.Equal(2 * (4 + 2) + 2 + 2, Gizmos.Lines.Count);
        }
    }
}
