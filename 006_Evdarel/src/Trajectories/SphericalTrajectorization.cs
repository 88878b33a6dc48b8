/*
 * Fills the easing with a plain spherical interpolation from origin to destination, with no height
 * or other shaping added.
 */
using Evdarel.Easings;
using JetBrains.Annotations;
using UnityEngine;
using Easing = Evdarel.Easings.Easing;

namespace Evdarel.Trajectories
{
    public sealed class SphericalTrajectorization : ITrajectorizationStrategy
    {
        [UsedImplicitly]
        public void GetTrajectory(Vector3 origin, Vector3 destination, ref Easing easing)
        {
            easing.SetupSlerp(origin, destination);
        }
    }
}
