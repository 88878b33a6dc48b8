/*
 * A fallback strategy that ignores both points and only asks the easing to set itself up in its
 * null form.
 */
using Evdarel.Easings;
using JetBrains.Annotations;
using UnityEngine;

namespace Evdarel.Trajectories
{
    [UsedImplicitly]
    public class NullTrajectorization : ITrajectorizationStrategy
    {
        public void GetTrajectory(Vector3 origin, Vector3 destination, ref Easing easing)
        {
            easing.SetupNull();
        }
    }
}
