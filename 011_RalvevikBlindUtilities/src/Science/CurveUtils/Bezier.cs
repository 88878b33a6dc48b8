/*
 * Evaluates cubic and quadratic Bezier curves in Bernstein form, clamping any t outside 0..1 to
 * the end points. Also builds cubic control points that arch a curve outward from the origin
 * between two points.
 */
using UnityEngine;
using JetBrains.Annotations;

namespace Ralvevik.BlindUtilities.Science.CurveUtils
{
    public static class Bezier
    {
        [PublicAPI, Pure]
        public static Vector3 SampleCubic(float t, Vector3 p0,
            Vector3 p1, Vector3 p2, Vector3 p3)
        {
            if (t >= 1)
                return p3;
            if (t <= 0)
                return p0;
            var r = 1 - t;
            return r * r * r * p0 + 3 * r * r * t * p1 + 3 * r * t * t * p2
                   + t * t * t * p3;
        }

        [PublicAPI, Pure]
        public static Vector3 SampleQuadratic(float t, Vector3 p0,
            Vector3 p1, Vector3 p2)
        {
            if (t >= 1)
                return p2;
            if (t <= 0)
                return p0;
            var r = 1 - t;
            return r * r * p0 + 2 * r * t * p1 + t * t * p2;
        }

        [PublicAPI, Pure]
        public static (Vector3 control0, Vector3 control1) GetMiddleControlsCubic
            (Vector3 p0, Vector3 p3, float maxHeight)
        {
            var middle = Vector3.Slerp(p0, p3, 0.5f);
            middle += middle.normalized * maxHeight;
            // A cubic at t = 0.5 equals (p0 + 3p1 + 3p2 + p3)/8, so prel is the average of the two
            // controls that put the curve's midpoint at the raised middle.
            var prel = (8 * middle - (p0 + p3)) / 6f;
            // Both controls lie along p0 and p3 at length radius, so their average has length
            // radius·cos(half the angle); dividing by the cosine makes that average as long as
            // prel.
            var radius = prel.magnitude / Mathf.Cos(0.5f * Vector3.Angle(p0, p3) * Mathf.Deg2Rad);
            var control0 = p0.normalized * radius;
            var control1 = p3.normalized * radius;
            return (control0, control1);
        }
    }
}
