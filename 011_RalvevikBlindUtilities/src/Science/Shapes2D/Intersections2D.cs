/*
 * Finds where circles, segments and axis-aligned rects meet in 2D, appending intersection points
 * to a caller's list without clearing it, so repeated calls accumulate. The rect test runs a cheap
 * overlap check first, then tests each of the rect's four edges as a segment against the circle.
 */
using UnityEngine;
using System.Collections.Generic;
using Ralvevik.BlindUtilities.Science.Shapes3D;

namespace Ralvevik.BlindUtilities.Science.Shapes2D
{
    public static class Intersections2D
    {
        public static bool CircleCircleIntersectionNonAlloc(Circle circleA,
            Circle circleB, List<Vector2> intersections)
        {
            Vector2 distanceSrc = circleB.Position - circleA.Position;
            var distanceMag = distanceSrc.magnitude;
            // Circles that are too far apart, one circle inside the other, or concentric centres
            // give no crossing.
            if (distanceMag > circleA.Radius + circleB.Radius) return false;
            if (distanceMag < Mathf.Abs(circleA.Radius - circleB.Radius)) return false;
            if (distanceMag <= 0f) return false;
            var distanceMagInverse = 1 / distanceMag;
            // a is the distance from A's centre to the chord midpoint along the centre line, and h
            // is half the chord's length; for example, radii 5 and 5 with centres 8 apart give a =
            // 4, h = 3 and the points (4, ±3) relative to A.
            var a = (circleA.RadiusSqr - circleB.RadiusSqr + distanceMag *
                     distanceMag) * 0.5f * distanceMagInverse;
            var p2 = circleA.Position + a * distanceMagInverse * distanceSrc;
            var h = Mathf.Sqrt(circleA.RadiusSqr - a * a);
            var p2ToIntersectRot =
                new Vector2(-distanceSrc.y, distanceSrc.x) * (h * distanceMagInverse);
            intersections.Add(p2 + p2ToIntersectRot);
            // Tangent circles have a zero offset, so only one point is added.
            if (p2ToIntersectRot.sqrMagnitude > Mathf.Epsilon)
                intersections.Add(p2 - p2ToIntersectRot);
            return true;
        }

        public static bool RectCircleIntersectionCheck(Rect rect, Circle circle)
        {
            // Folding the centre into one quadrant of the rect leaves the gap beyond each edge; a
            // negative gap means the centre lies inside that slab.
            var distance = circle.Position - rect.center;
            distance.x = Mathf.Abs(distance.x) - rect.width / 2;
            distance.y = Mathf.Abs(distance.y) - rect.height / 2;

            if (distance.x > circle.Radius) return false;
            if (distance.y > circle.Radius) return false;
            if (distance.x <= 0) return true;
            if (distance.y <= 0) return true;

            // The centre lies off a corner, so the test compares against the corner's squared
            // distance.
            return distance.x * distance.x + distance.y * distance.y <= circle.RadiusSqr;
        }

        public static bool RectCircleIntersectionNonAlloc(Rect rect, Circle circle,
            List<Vector2> result)
        {
            if (!RectCircleIntersectionCheck(rect, circle)) return false;

            SegmentCircleIntersectionNonAlloc(new Vector2(rect.xMin, rect.yMin), //top
                new Vector2(rect.xMax, rect.yMin), circle, result);
            SegmentCircleIntersectionNonAlloc(new Vector2(rect.xMin, rect.yMin), //left
                new Vector2(rect.xMin, rect.yMax), circle, result);
            SegmentCircleIntersectionNonAlloc(new Vector2(rect.xMin, rect.yMax), //bot
                new Vector2(rect.xMax, rect.yMax), circle, result);
            SegmentCircleIntersectionNonAlloc(new Vector2(rect.xMax, rect.yMin), //right
                new Vector2(rect.xMax, rect.yMax), circle, result);

            // A circle entirely inside the rect, or a rect inside the circle, passes the check but
            // crosses no edge, so this returns false.
            return result.Count > 0;
        }

        public static bool SegmentCircleIntersectionNonAlloc(Vector2 segmentStart,
            Vector2 segmentEnd, Circle circle, List<Vector2> intersections)
        {
            var r = circle.RadiusSqr;

            var a = segmentStart - circle.Position;
            var ba = (segmentEnd - segmentStart);

            var b = ba.sqrMagnitude;

            var p = 2 * Vector2.Dot(a, ba);

            var s = Vector2.Dot(a, a) - r;

            // This is the discriminant of b·t² + p·t + s = 0, whose roots t are the points along
            // the line whose squared distance from the centre is RadiusSqr; only roots in 0..1 lie
            // on the segment.
            var d = p * p - 4 * b * s;

            if (d < 0) return false;

            if (Mathf.Approximately(d, 0f))
            {
                var t = -p / (2 * b);
                if (t < 0 || t > 1) return false;
                intersections.Add(Vector2.Lerp(segmentStart, segmentEnd,
                    t));
                return true;
            }

            d = Mathf.Sqrt(d);

            var u = 1 / (2 * b);
            var t0 = (-p - d) * u;
            var t1 = (-p + d) * u;

            bool intersected = false;
            if (t0 >= 0 && t0 <= 1)
            {
                intersections.Add(Vector2.Lerp(segmentStart, segmentEnd, t0));
                intersected = true;
            }

            if (t1 >= 0 && t1 <= 1)
            {
                intersections.Add(Vector2.Lerp(segmentStart, segmentEnd, t1));
                intersected = true;
            }

            return intersected;
        }
    }
}
