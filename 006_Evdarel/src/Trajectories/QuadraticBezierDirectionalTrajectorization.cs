/*
 * Builds a quadratic Bezier whose single control point sits ahead of the origin along a given
 * direction, so the path leaves in that direction before bending toward the destination.
 */
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.Easings;
using Evdarel.Superweapons.Trident;
using JetBrains.Annotations;
using UnityEngine;

namespace Evdarel.Trajectories
{
    [UsedImplicitly]
    public sealed class QuadraticBezierDirectionalTrajectorization : IDirectionalTrajectorizationStrategy
    {
        private readonly DirectionalTrajectoryData _trajectoryData;

        public QuadraticBezierDirectionalTrajectorization(DirectionalTrajectoryData trajectoryData)
        {
            _trajectoryData = trajectoryData.AssertNotNull();
        }
        
        public void GetTrajectory(Vector3 origin, Vector3 destination, Vector3 direction, ref Easing easing)
        {
            // The direction is normalized, so only its heading matters. Strength alone sets the
            // control's distance from origin; Strength 5 places it 5 units out.
            var middle = origin + direction.normalized * _trajectoryData.Strength;
            easing.SetupQuadraticBezier(origin, middle, destination);
        }
    }
}
