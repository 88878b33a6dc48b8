/*
 * Computes the world-space boundary polygon of the part of a rectangle lying inside a ring, the
 * area between an inner and an outer circle around a centre, with an optional wedge cut between
 * two corner directions. CreatePoints projects everything onto the plane of the cut info's right
 * and up axes and picks a reference direction from which each point's angle is measured.
 * CutRectangle lists outer-circle intersections and in-ring corners by ascending angle, then
 * inner-circle intersections by descending angle, with Subdivide adding points along each arc.
 * Working lists come from pools held in AlgorithmData and are returned when CreatePoints' using
 * block ends.
 */
using System;
using System.Collections.Generic;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.BlindUtilities.Science;
using Ralvevik.BlindUtilities.Science.Shapes2D;
using Ralvevik.BlindUtilities.Science.Shapes3D;
using UnityEngine;
using Zenject;
using Circle = Ralvevik.BlindUtilities.Science.Shapes3D.Circle;

namespace Evdarel.UITools
{
    public static class RoundedUIGenerator
    {
        public static void CreatePoints(CutInfo cutInfo, List<Vector3> points, out Vector2[] cornerVectors)
        {
            points.Clear();
            var cornerPos = cutInfo.Corners[0].ToPlaneVector2(cutInfo.Right, cutInfo.Up);
            var cornerOppositePos = cutInfo.Corners[2].ToPlaneVector2(cutInfo.Right, cutInfo.Up);
            var circleCenterAsVector = cutInfo.CircleCenter.ToPlaneVector2(cutInfo.Right, cutInfo.Up);
            // Corners 0 and 2 are treated as opposite corners, giving the plane-space rectangle
            // that is intersected with the circles.
            var area = new Rect(cornerPos, (cornerOppositePos - cornerPos));

            var cutInfoForward = cutInfo.Forward;
            // Projecting to the plane drops the depth along Forward; this offset, the position's
            // component along Forward, is added back whenever plane points become world points.
            var offset = Vector3.Dot(cutInfo.WorldPosition, cutInfoForward) * cutInfoForward;

            cornerVectors = new Vector2[4];
            for (var i = 0; i < cutInfo.Corners.Length; i++)
            {
                cornerVectors[i] = (cutInfo.Corners[i] - cutInfo.CircleCenter).ToPlaneVector2(cutInfo.Right, cutInfo.Up);
            }

            // After sorting by distance from the centre, index 1 is the second-nearest corner and
            // becomes the angle reference, while indices 2 and 3, the two farthest, bound the side
            // cut. Squared lengths 9, 1, 16, 4 sort to 1, 4, 9, 16, so the corner at squared
            // distance 4 is the start.
            Array.Sort(cornerVectors, (a, b) => a.sqrMagnitude.CompareTo(b.sqrMagnitude));
            var startCorner = cornerVectors[1];

            using (var algData = new AlgorithmData(circleCenterAsVector, startCorner, cornerVectors, offset, area))
            {
                CutRectangle(cutInfo, algData, points);
            }
        }

        private static void CutRectangle(CutInfo cutInfo, AlgorithmData data, IList<Vector3> points)
        {
            var innerRadiusSqr = cutInfo.InnerRadius * cutInfo.InnerRadius;
            var outerRadiusSqr = cutInfo.OuterRadius * cutInfo.OuterRadius;

            var thisCircle = new Circle(data.CirclePlaneCenter, cutInfo.OuterRadius);
            CalculateCircleIntersections(cutInfo, data, thisCircle);

            // Only corners strictly between the two radii become boundary points; they join the
            // outer-circle points and are sorted by the same angle.
            for (var i = cutInfo.Corners.Length - 1; i >= 0; i--)
            {
                var centerToCorner = cutInfo.Corners[i] - cutInfo.CircleCenter;

                var sqrDist = centerToCorner.sqrMagnitude;
                if (sqrDist > innerRadiusSqr && sqrDist < outerRadiusSqr)
                {
                    data.CalculatedPoints.Add(
                        new AnglePoint(Vector2.Angle(data.StartCorner, centerToCorner.ToPlaneVector2(cutInfo.Right, cutInfo.Up)), 
                            cutInfo.Corners[i]));
                }
            }

            data.CalculatedPoints.Sort();
           
            // Points and Angles grow in step, so Angles[i] is the angle of points[i]; DoSideCut
            // depends on this pairing.
            for (var i = 0; i < data.CalculatedPoints.Count; i++)
            {
                points.Add(data.CalculatedPoints[i].Point);
                data.Angles.Add(data.CalculatedPoints[i].Angle);
            }

            data.CalculatedPoints.Clear();
            data.Intersections.Clear();

            var innerCircle = new Circle(data.CirclePlaneCenter, cutInfo.InnerRadius);
            CalculateCircleIntersections(cutInfo, data, innerCircle);

            data.CalculatedPoints.Sort();
            // Descending order makes the inner side run back in the opposite angular direction,
            // closing the loop.
            data.CalculatedPoints.Reverse();
           
            for (var i = 0; i < data.CalculatedPoints.Count; i++)
            {
                points.Add(data.CalculatedPoints[i].Point);
                data.Angles.Add(data.CalculatedPoints[i].Angle);
            }

            data.CalculatedPoints.Clear();

            if (cutInfo.SideCut)
            {
                DoSideCut(cutInfo, data, points);
            }
        }

        private static void CalculateCircleIntersections(CutInfo cutInfo, AlgorithmData data, Circle circle)
        {
            // Intersections arrive in plane coordinates; each is lifted to world space with Offset
            // and tagged with its unsigned angle from StartCorner about the plane centre.
            Intersections2D.RectCircleIntersectionNonAlloc(data.Area, circle, data.Intersections);
            for (var i = 0; i < data.Intersections.Count; i++)
            {
                var point = data.Intersections[i].ToPlaneVector3(cutInfo.Right, cutInfo.Up) + data.Offset;
                var vectorOrigin = data.Intersections[i] - data.CirclePlaneCenter;
                data.CalculatedPoints.Add(new AnglePoint(Vector2.Angle(data.StartCorner, vectorOrigin), point));
            }

            if (data.CalculatedPoints.Count > 1)
            {
                Subdivide(cutInfo, circle.Radius, data);
            }
        }

        private static void Subdivide(CutInfo cutInfo, float radius, AlgorithmData data)
        {
            // A hash set drops duplicates, since a paired with b and b paired with a yield
            // identical midpoints.
            var pointsToAdd = HashSetPool<Vector3>.Instance.Spawn();

            for (int i = 0, l = data.CalculatedPoints.Count; i < l; i++)
            {
                // Each point is paired with its nearest other point by world distance; this start
                // value is always replaced because the count is at least two.
                var closestEndPoint = data.CalculatedPoints[0].Point;
                var sqrDist = float.MaxValue;

                for (var j = 0; j < data.CalculatedPoints.Count; j++)
                {
                    var distance = (data.CalculatedPoints[j].Point - data.CalculatedPoints[i].Point).sqrMagnitude;
                    if (distance < sqrDist && i != j)
                    {
                        closestEndPoint = data.CalculatedPoints[j].Point;
                        sqrDist = distance;
                    }
                }

                DivideSegment(data.CalculatedPoints[i].Point, closestEndPoint, cutInfo, radius, 0, pointsToAdd);
            }

            // New points are added only after the loop, so the nearest-neighbour search sees the
            // original intersections alone.
            foreach (var point in pointsToAdd)
            {
                var pointOnPlane = (point - cutInfo.CircleCenter).ToPlaneVector2(cutInfo.Right, cutInfo.Up);
                data.CalculatedPoints.Add(new AnglePoint(Vector2.Angle(data.StartCorner, pointOnPlane), point));
            }

            HashSetPool<Vector3>.Instance.Despawn(pointsToAdd);
        }

        private static void DivideSegment(Vector3 start, Vector3 end, CutInfo cutInfo, float radius, int depth, ICollection<Vector3> points)
        {
            // Recursion stops at MaxCutCount levels, so one segment gains at most 2^MaxCutCount -
            // 1 points; 3 levels give up to 7.
            if (depth >= cutInfo.MaxCutCount)
            {
                return;
            }

            var midpoint = (start + end) / 2f;
            var distToCenter = midpoint - cutInfo.CircleCenter;
            
            var mag = distToCenter.magnitude;
            var distToRadius = mag - radius;

            // A chord midpoint inside the circle is pushed outward onto it: with radius 10 and a
            // midpoint 8 from the centre, distToRadius is -2 and the point moves 2 outward.
            // Midpoints on or outside the circle end the recursion.
            if (distToRadius < 0)
            {
                var normal = distToCenter / mag;
                midpoint -= normal * distToRadius;
                
                // only put inside the area
                var midPlane = midpoint.ToPlaneVector2(cutInfo.Right, cutInfo.Up);
                var minCorner = cutInfo.Corners[0].ToPlaneVector2(cutInfo.Right, cutInfo.Up);
                var maxCorner = cutInfo.Corners[2].ToPlaneVector2(cutInfo.Right, cutInfo.Up);
                if (midPlane.x < minCorner.x || midPlane.x > maxCorner.x ||
                    midPlane.y < minCorner.y || midPlane.y > maxCorner.y)
                {
                    return;
                }
                
                points.Add(midpoint);
                DivideSegment(start, midpoint, cutInfo, radius, depth + 1, points);
                DivideSegment(midpoint, end, cutInfo, radius, depth + 1, points);
            }
        }

        private static void DoSideCut(CutInfo cutInfo, AlgorithmData data, IList<Vector3> points)
        {
            data.Intersections.Clear();
            var intersections = data.Intersections;
            // The two farthest corner directions bound the kept wedge; the swap makes
            // cornerVector1Angle the smaller angle so the tests below can assume that order.
            var cornerVector1Angle = Vector2.Angle(data.CornerVectors[2], data.StartCorner);
            var cornerVector2Angle = Vector2.Angle(data.CornerVectors[3], data.StartCorner);
            var cornerVector1V3 = (Vector3)data.CornerVectors[2];
            var cornerVector2V3 = (Vector3)data.CornerVectors[3];
            if (cornerVector2Angle - cornerVector1Angle < 0)
            {
                var tempVal = cornerVector1Angle;
                cornerVector1Angle = cornerVector2Angle;
                cornerVector2Angle = tempVal;

                var tempVec = cornerVector1V3;
                cornerVector1V3 = cornerVector2V3;
                cornerVector2V3 = tempVec;
            }

            var segmentAdded1 = false;
            var segmentAdded2 = false;
            // Walking backwards keeps the indices still to visit valid after RemoveAt and Insert,
            // which only shift later entries. Points below the first angle or above the second are
            // dropped. At the first drop on each side, the ring's inner and outer points along
            // that corner direction are inserted in their place.
            for (var i = data.Angles.Count - 1; i >= 0; i--)
            {
                if (data.Angles[i] - cornerVector1Angle < 0)
                {
                    points.RemoveAt(i);
                    if (!segmentAdded1)
                    {
                        segmentAdded1 = true;
                        SideCutIntersections(cutInfo, data.CirclePlaneCenter, cornerVector1V3, intersections);
                        points.Insert(i, intersections[1].ToPlaneVector3(cutInfo.Right, cutInfo.Up) + data.Offset);
                        points.Insert(i, intersections[0].ToPlaneVector3(cutInfo.Right, cutInfo.Up) + data.Offset);
                        intersections.Clear();
                    }

                    continue;
                }

                if (data.Angles[i] - cornerVector2Angle > 0)
                {
                    points.RemoveAt(i);
                    if (!segmentAdded2)
                    {
                        segmentAdded2 = true;
                        SideCutIntersections(cutInfo, data.CirclePlaneCenter, cornerVector2V3, intersections);
                        points.Insert(i, intersections[0].ToPlaneVector3(cutInfo.Right, cutInfo.Up) + data.Offset);
                        points.Insert(i, intersections[1].ToPlaneVector3(cutInfo.Right, cutInfo.Up) + data.Offset);
                        intersections.Clear();
                    }
                }
            }
        }

        private static void SideCutIntersections(CutInfo cutInfo, Vector2 circlePlaneCenter, Vector2 cornerVector,
            List<Vector2> intersections)
        {
            // Cleared first because the caller reads the results at fixed indices 0 and 1.
            intersections.Clear();
            var normalizedCornerVector2 = cornerVector.normalized;

            Intersections2D.SegmentCircleIntersectionNonAlloc(
                circlePlaneCenter,
                circlePlaneCenter + normalizedCornerVector2 * cutInfo.OuterRadius,
                new Circle(circlePlaneCenter, cutInfo.InnerRadius), intersections);

            // This segment reaches 1 past the outer radius so its end lies outside the outer
            // circle and the segment still crosses it.
            Intersections2D.SegmentCircleIntersectionNonAlloc(
                circlePlaneCenter,
                circlePlaneCenter + normalizedCornerVector2 * (cutInfo.OuterRadius + 1f),
                new Circle(circlePlaneCenter, cutInfo.OuterRadius), intersections);
        }
        /// <summary>
        /// Readonly struct of pooled lists and fixed cut data. Copies share the same lists, so
        /// every helper writes into one set, and none may be used after Dispose.
        /// </summary>
        private readonly struct AlgorithmData : IDisposable
        {
            public readonly List<Vector2> Intersections;
            public readonly List<AnglePoint> CalculatedPoints;
            public readonly List<float> Angles;

            public readonly Vector3 Offset;

            public readonly Vector2[] CornerVectors;
            public readonly Vector2 StartCorner;
            public readonly Vector2 CirclePlaneCenter;
            public readonly Rect Area;

            public AlgorithmData(Vector2 circlePlaneCenter, Vector2 startCorner, Vector2[] cornerVectors, Vector3 offset, Rect rect)
            {
                Intersections = ListPool<Vector2>.Instance.Spawn();
                CalculatedPoints = ListPool<AnglePoint>.Instance.Spawn();
                Angles = ListPool<float>.Instance.Spawn();
                CirclePlaneCenter = circlePlaneCenter;
                StartCorner = startCorner;
                CornerVectors = cornerVectors;
                Offset = offset;
                Area = rect;
            }

            public void Dispose()
            {
                ListPool<Vector2>.Instance.Despawn(Intersections);
                ListPool<AnglePoint>.Instance.Despawn(CalculatedPoints);
                ListPool<float>.Instance.Despawn(Angles);
            }
        }

        /// <summary>
        /// Sorting by Angle orders points by their unsigned 0 to 180 degree angle from StartCorner.
        /// </summary>
        private readonly struct AnglePoint : IComparable<AnglePoint>
        {
            public readonly float Angle;
            public readonly Vector3 Point;

            public AnglePoint(float angle, Vector3 point)
            {
                Angle = angle;
                Point = point;
            }

            public int CompareTo(AnglePoint other)
            {
                return Angle.CompareTo(other.Angle);
            }
        }
    }
}
