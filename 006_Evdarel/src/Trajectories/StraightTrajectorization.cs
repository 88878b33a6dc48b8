/*
 * Makes a linear easing by setting its type and appending origin and then destination to its point
 * list, rather than calling a setup method.
 */
using Evdarel.Easings;
using JetBrains.Annotations;
using UnityEngine;

namespace Evdarel.Trajectories
{
    [UsedImplicitly]
    public sealed class StraightTrajectorization : ITrajectorizationStrategy
    {
        public void GetTrajectory(Vector3 origin, Vector3 destination, ref Easings.Easing easing)
        {
            easing.EasingType = EasingType.Linear;
            easing.Points.Add(origin);
            easing.Points.Add(destination);
        }
    }
}
