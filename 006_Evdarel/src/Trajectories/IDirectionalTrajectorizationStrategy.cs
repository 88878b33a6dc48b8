/*
 * Fills a caller-supplied easing with a trajectory from origin to destination along a given
 * direction.
 */
using Evdarel.Easings;
using UnityEngine;

namespace Evdarel.Trajectories
{
    public interface IDirectionalTrajectorizationStrategy
    {
        void GetTrajectory(Vector3 origin, Vector3 destination, Vector3 direction, ref Easing easing);
    }
}
