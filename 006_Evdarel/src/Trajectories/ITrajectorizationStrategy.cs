/*
 * Fills a caller-supplied easing, passed by reference, with a trajectory between two points.
 */
using Evdarel.Easings;
using UnityEngine;

namespace Evdarel.Trajectories
{
    public interface ITrajectorizationStrategy
    {
        void GetTrajectory(Vector3 origin, Vector3 destination, ref Easing easing);
    }
}
