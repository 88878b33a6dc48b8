/*
 * Builds a cubic Bezier trajectory whose two inner control points both sit at the spherical
 * midpoint of origin and destination, filling the caller's easing in place.
 */
using Evdarel.Easings;
using JetBrains.Annotations;
using UnityEngine;
using Easing = Evdarel.Easings.Easing;

namespace Evdarel.Trajectories
{
    [UsedImplicitly]
    public sealed class DefensiveRocketTrajectorization : ITrajectorizationStrategy
    {
        public void GetTrajectory(Vector3 origin, Vector3 destination, ref Easing easing)
        {
            var middle = Vector3.Slerp(origin, destination, 0.5f);
            easing.SetupCubicBezier(origin, middle, middle, destination);
        }
    }
}
