/*
 * Checks the coordinate, intersection and curve helpers against hand-worked geometry. Vectors are
 * compared with Near, by a distance under 1e-4, and scalars with Assert.Equal to PRECISION decimal
 * places. The intersection methods named NonAlloc append their points to a list the caller passes
 * in and return whether any were found.
 */
using System.Collections.Generic;
using Ralvevik.BlindUtilities.Science;
using Ralvevik.BlindUtilities.Science.Coordinates;
using Ralvevik.BlindUtilities.Science.CurveUtils;
using Ralvevik.BlindUtilities.Science.Shapes2D;
using Ralvevik.BlindUtilities.Science.Shapes3D;
using UnityEngine;
using Xunit;

namespace Tests.Libraries
{
    public class ScienceTests
    {
        private const int PRECISION = 4;

        private static void Near(Vector3 expected, Vector3 actual) =>
            Assert.True((expected - actual).magnitude < 1e-4f, $"expected {expected}, got {actual}");

        /// <summary>
        /// Widening to Vector3 puts z at 0, so one distance check serves both vector types.
        /// </summary>
        private static void Near(Vector2 expected, Vector2 actual) => Near((Vector3)expected, (Vector3)actual);

        [Fact]
        public void SphericalCoordinatesUseYAsThePoleAndRoundTrip()
        {
            // Y is the pole: (0,3,0) has a polar angle of 0, and (0,0,2) lies on the equator with
            // polar π/2 and azimuth π/2.
            var up = new Vector3(0, 3, 0).ToSpherical();
            var forward = new Vector3(0, 0, 2).ToSpherical();

            Assert.Equal(3, up.Radius, PRECISION);
            Assert.Equal(0, up.Polar, PRECISION);
            Assert.Equal(Mathf.PI / 2, forward.Polar, PRECISION);
            Assert.Equal(Mathf.PI / 2, forward.Azimuth, PRECISION);
            Near(new Vector3(0, 0, 2), new Spherical(2, Mathf.PI / 2, Mathf.PI / 2).ToCartesian());
            var point = new Vector3(1, -2, -3);
            Near(point, point.ToSpherical().ToCartesian());
            // The zero vector has no direction, and its polar angle comes out as NaN.
            Assert.True(float.IsNaN(Vector3.zero.ToSpherical().Polar));
        }

        [Fact]
        public void PolarCoordinatesMeasureTheAngleFromXTowardY()
        {
            // (0,2) is a quarter turn from +x toward +y, giving an angle of π/2; (-1,-1) checks
            // the round trip in the third quadrant.
            var polar = new Vector2(0, 2).ToPolar();

            Assert.Equal(2, polar.Radius, PRECISION);
            Assert.Equal(Mathf.PI / 2, polar.Angle, PRECISION);
            Near(new Vector2(-1, -1), new Vector2(-1, -1).ToPolar().ToCartesian());
        }

        [Fact]
        public void LawOfCosinesAngleIsTheRadianAngleBetweenDirectionsWhateverTheRadii()
        {
            Vector3 a = new Vector3(1, 2, -3), b = new Vector3(-4, 0.5f, 1);

            // The result equals Vector3.Angle converted to radians, and scaling b by 7 changes
            // only its radius, leaving the angle unchanged.
            Assert.Equal(Vector3.Angle(a, b) * Mathf.Deg2Rad, a.ToSpherical().LawOfCosinesAngle((b * 7).ToSpherical()), PRECISION);
        }

        [Fact]
        public void CircleCircleIntersectionAppendsBothCrossingsOrOneTangentPoint()
        {
            // The list starts with one point, which shows that crossings are appended rather than
            // written over it.
            var points = new List<Vector2> { Vector2.one };

            // Two radius-5 circles 6 apart: the chord sits at x = 3, and half its length is √(25 −
            // 9) = 4, giving (3,4) and (3,−4) at indices 1 and 2.
            Assert.True(Intersections2D.CircleCircleIntersectionNonAlloc(new Circle(Vector2.zero, 5), new Circle(new Vector2(6, 0), 5), points));
            Assert.Equal(3, points.Count);
            Near(new Vector2(3, 4), points[1]);
            Near(new Vector2(3, -4), points[2]);

            points.Clear();
            // The distance of 2 equals 1 + 1, so the circles touch at the single point (1,0).
            Assert.True(Intersections2D.CircleCircleIntersectionNonAlloc(new Circle(Vector2.zero, 1), new Circle(new Vector2(2, 0), 1), points));
            Near(new Vector2(1, 0), Assert.Single(points));

            // A distance of 3 exceeds the radius sum of 2, and in the next case the small circle
            // lies wholly inside the large one; both yield false.
            Assert.False(Intersections2D.CircleCircleIntersectionNonAlloc(new Circle(Vector2.zero, 1), new Circle(new Vector2(3, 0), 1), points));
            Assert.False(Intersections2D.CircleCircleIntersectionNonAlloc(new Circle(Vector2.zero, 5), new Circle(Vector2.one, 1), points));
        }

        [Fact]
        public void RectCircleCheckUsesTheCornerDistanceOutsideBothBands()
        {
            var rect = new Rect(0, 0, 2, 2);

            // The rect spans 0..2 on both axes. Centre (1,2.9) is within the x band, so only its
            // 0.9 gap to the top edge counts, which is below the radius 1. (2.8,2.8) is outside
            // both bands, so the corner (2,2) decides: √(0.8² + 0.8²) ≈ 1.13 > 1 gives false,
            // while (2.5,2.5) gives ≈ 0.71 and true.
            Assert.True(Intersections2D.RectCircleIntersectionCheck(rect, new Circle(new Vector2(1, 2.9f), 1)));
            Assert.False(Intersections2D.RectCircleIntersectionCheck(rect, new Circle(new Vector2(2.8f, 2.8f), 1)));
            Assert.True(Intersections2D.RectCircleIntersectionCheck(rect, new Circle(new Vector2(2.5f, 2.5f), 1)));
        }

        [Fact]
        public void SegmentCircleKeepsOnlyCrossingsWithinTheSegment()
        {
            var circle = new Circle(Vector2.zero, 1);
            var points = new List<Vector2>();

            // Crossings come in order from the segment's start, (-1,0) then (1,0); a segment
            // starting at the centre has only the far crossing, and a segment wholly inside the
            // circle has none.
            Assert.True(Intersections2D.SegmentCircleIntersectionNonAlloc(new Vector2(-2, 0), new Vector2(2, 0), circle, points));
            Near(new Vector2(-1, 0), points[0]);
            Near(new Vector2(1, 0), points[1]);

            points.Clear();
            Assert.True(Intersections2D.SegmentCircleIntersectionNonAlloc(Vector2.zero, new Vector2(2, 0), circle, points));
            Near(new Vector2(1, 0), Assert.Single(points));
            Assert.False(Intersections2D.SegmentCircleIntersectionNonAlloc(new Vector2(-0.5f, 0), new Vector2(0.5f, 0), circle, points));
        }

        [Fact]
        public void RectCircleIntersectionCollectsEdgeCrossings()
        {
            var points = new List<Vector2>();

            // The circle around (1,0) with radius 0.5 crosses the bottom edge y = 0 at x = 0.5 and
            // x = 1.5; a circle wholly inside the rect crosses no edge and returns false.
            Assert.True(Intersections2D.RectCircleIntersectionNonAlloc(new Rect(0, 0, 2, 2), new Circle(new Vector2(1, 0), 0.5f), points));
            Assert.Equal(new[] { new Vector2(0.5f, 0), new Vector2(1.5f, 0) }, points);
            points.Clear();
            Assert.False(Intersections2D.RectCircleIntersectionNonAlloc(new Rect(0, 0, 4, 4), new Circle(new Vector2(2, 2), 1), points));
        }

        [Fact]
        public void SphereSphereIntersectionIsADiscAlongTheCentreLine()
        {
            // With centres 6 apart and radius 5, the disc lies at z = 3 with radius √(25 − 9) = 4
            // and faces along the centre line. The two false cases are spheres too far apart and
            // one sphere inside the other.
            var result = Intersections3D.SphereSphereIntersection(new Sphere(Vector3.zero, 5), new Sphere(new Vector3(0, 0, 6), 5));

            Assert.True(result.Intersects);
            Near(new Vector3(0, 0, 3), result.Intersection.Position);
            Near(Vector3.forward, result.Intersection.Normal);
            Assert.Equal(4, result.Intersection.Radius, PRECISION);
            Assert.False(Intersections3D.SphereSphereIntersection(new Sphere(Vector3.zero, 1), new Sphere(new Vector3(0, 0, 3), 1)).Intersects);
            Assert.False(Intersections3D.SphereSphereIntersection(new Sphere(Vector3.zero, 5), new Sphere(Vector3.one, 1)).Intersects);
        }

        [Theory]
        [InlineData(0, 0, -5, true)]   // ahead
        [InlineData(0, 0, 5, false)]   // behind the origin
        [InlineData(0, 0, 0.5f, true)] // origin inside
        [InlineData(3, 0, -5, false)]  // passes beside
        public void SphereRayCheck(float x, float y, float z, bool hits)
        {
            // The ray heads along +z from the given origin toward a unit sphere centred at the
            // origin.
            var ray = new Ray(new Vector3(x, y, z), Vector3.forward);

            Assert.Equal(hits, Intersections3D.SphereRayIntersectionCheck(new Sphere(Vector3.zero, 1), ray));
        }

        [Fact]
        public void BezierSamplesClampToTheEndsAndWeightControlsByBernstein()
        {
            Vector3 p0 = Vector3.zero, p1 = Vector3.up, p2 = new Vector3(2, 2, 0), p3 = Vector3.right * 4;

            // Values of t outside 0..1 are clamped, so −1 gives p0 and 2 gives p3. At t = 0.5 the
            // cubic weights are 1, 3, 3, 1 over 8, and the quadratic weights are 1, 2, 1 over 4.
            Assert.Equal(p0, Bezier.SampleCubic(-1, p0, p1, p2, p3));
            Assert.Equal(p3, Bezier.SampleCubic(2, p0, p1, p2, p3));
            Near((p0 + 3 * p1 + 3 * p2 + p3) / 8, Bezier.SampleCubic(0.5f, p0, p1, p2, p3));
            Near((p0 + 2 * p1 + p2) / 4, Bezier.SampleQuadratic(0.5f, p0, p1, p2));
            Assert.Equal(p2, Bezier.SampleQuadratic(1, p0, p1, p2));
        }

        [Fact]
        public void MiddleControlsLiftTheCurveMidpointByMaxHeight()
        {
            Vector3 p0 = new Vector3(10, 0, 0), p3 = new Vector3(0, 0, 10);
            // p0 and p3 both have length 10, so the curve's midpoint lies along their slerp
            // midpoint at length 10 + 2 = 12, and each control lies along the direction of its end
            // point.
            var (c0, c1) = Bezier.GetMiddleControlsCubic(p0, p3, 2);

            Near(Vector3.Slerp(p0, p3, 0.5f).normalized * 12, Bezier.SampleCubic(0.5f, p0, c0, c1, p3));
            Near(p0.normalized, c0.normalized);
            Near(p3.normalized, c1.normalized);
        }
    }
}
