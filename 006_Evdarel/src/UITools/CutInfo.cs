/*
 * Immutable snapshot of the inputs for a UI cut: the corner points, the circle's world center and
 * radii taken from RoundedUIInfo, the side-cut flag, a limit on cuts, and the transform's world
 * axes and position. The transform values are copied at construction, so later movement of the
 * transform is not reflected.
 */
using UnityEngine;

namespace Evdarel.UITools
{
    public readonly struct CutInfo
    {
        public readonly Vector3[] Corners;
        public readonly Vector3   CircleCenter;
        public readonly float     OuterRadius;
        public readonly float     InnerRadius;
        public readonly bool      SideCut;
        public readonly Vector3   Right;
        public readonly Vector3   Up;
        public readonly Vector3   Forward;
        public readonly Vector3   WorldPosition;
        public readonly int       MaxCutCount;

        public CutInfo(Vector3[] corners, RoundedUIInfo circleInfo, bool sideCut, Transform transform, int maxCutCount)
        {
            // Stores the array reference only, so changes to the caller's array show through
            // Corners.
            Corners         = corners;
            CircleCenter    = circleInfo.WorldCenter;
            OuterRadius     = circleInfo.OuterRadius;
            InnerRadius     = circleInfo.InnerRadius;
            SideCut         = sideCut;
            Right           = transform.right;
            Up              = transform.up;
            Forward         = transform.forward;
            WorldPosition   = transform.position;
            MaxCutCount     = maxCutCount;
        }
    }
}
