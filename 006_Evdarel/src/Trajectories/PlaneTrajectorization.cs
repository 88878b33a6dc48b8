/*
 * Makes a slerp trajectory from origin to a point raised above the destination, at the height
 * given by the plane movement data.
 */
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.Easings;
using Evdarel.Rockets.Movement;
using JetBrains.Annotations;
using UnityEngine;
using Easing = Evdarel.Easings.Easing;

namespace Evdarel.Trajectories
{
    [UsedImplicitly]
    public sealed class PlaneTrajectorization : ITrajectorizationStrategy
    {
        private readonly IPlaneMovementData _movementData;

        public PlaneTrajectorization(IPlaneMovementData movementData)
        {
            _movementData = movementData.AssertNotNull();
        }
        
        public void GetTrajectory(Vector3 origin, Vector3 destination, ref Easing easing)
        {
            // Scales the destination along its own direction from the world origin so that its
            // length grows by Height. A destination of length 10 with Height 2 becomes 1.2 times
            // destination, which has length 12.
            float magnitude = destination.magnitude;
            easing.SetupSlerp(origin, (1 + _movementData.Height / magnitude) * destination);
        }
    }
}
