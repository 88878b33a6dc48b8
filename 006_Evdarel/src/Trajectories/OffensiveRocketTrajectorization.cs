/*
 * Shapes an arcing cubic Bezier between two points. Its maximum height and steepness come from the
 * movement data, looked up by the globe distance between the points.
 */
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.BlindUtilities.Science.CurveUtils;
using Evdarel.Easings;
using Evdarel.Rockets;
using Evdarel.Rockets.Movement;
using JetBrains.Annotations;
using UnityEngine;
using Easing = Evdarel.Easings.Easing;

namespace Evdarel.Trajectories
{
    [UsedImplicitly]
    public sealed class OffensiveRocketTrajectorization : ITrajectorizationStrategy
    {
        private readonly IRocketsMovementData _movementData;

        public OffensiveRocketTrajectorization(IRocketsMovementData movementData)
        {
            _movementData = movementData.AssertNotNull();
        }

        public void GetTrajectory(Vector3 origin, Vector3 destination, ref Easing easing)
        {
            float distance = RocketsUtility.GetGlobeDistance(origin, destination);
            float maxHeight = _movementData.GetMaximumHeight(distance);
            float steepness = _movementData.GetSteepness(distance);
            // Steepness 1 gives flatness 0, which leaves both controls where Bezier placed them.
            // Steepness 0 gives 0.5, which pulls both controls to their shared midpoint. For
            // example, steepness 0.6 gives flatness 0.2.
            float flatness = (1 - steepness) * 0.5f;

            var(middlePoint1, middlePoint2) = Bezier.GetMiddleControlsCubic(origin, destination, maxHeight);

            // Each control slides toward the other by the same fraction, so the two controls stay
            // mirrored about their midpoint.
            var lerp1 =  Vector3.Lerp(middlePoint1, middlePoint2, flatness);
            var lerp2 = Vector3.Lerp(middlePoint2, middlePoint1, flatness);
            
            easing.SetupCubicBezier(origin, lerp1, lerp2, destination);
        }
    }
}
