/*
 * Maps a TrajectoryType to one of the injected strategy instances and runs that strategy on a
 * freshly created empty easing. The strategies are shared instances held for the provider's whole
 * life. Each one writes its result into the easing it is passed instead of keeping any state of
 * its own. Directional trajectories skip the type lookup and always use the single injected
 * directional strategy.
 */
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.Easings;
using Evdarel.Utilities.Logging;
using JetBrains.Annotations;
using UnityEngine;

namespace Evdarel.Trajectories
{
    [UsedImplicitly]
    public sealed class TrajectoryProvider
    {
        private readonly OffensiveRocketTrajectorization _offensiveRocketTrajectorization;
        private readonly DefensiveRocketTrajectorization _defensiveRocketTrajectorization;
        private readonly StraightTrajectorization _straightTrajectorization;
        private readonly SphericalTrajectorization _sphericalTrajectorization;
        private readonly PlaneTrajectorization _planeTrajectorization;
        private readonly IDirectionalTrajectorizationStrategy _directionalTrajectorizationStrategy;

        public TrajectoryProvider(OffensiveRocketTrajectorization offensiveRocketTrajectorization,
            DefensiveRocketTrajectorization defensiveRocketTrajectorization,
            SphericalTrajectorization sphericalTrajectorization,
            StraightTrajectorization straightTrajectorization,
            PlaneTrajectorization planeTrajectorization,
            IDirectionalTrajectorizationStrategy directionalTrajectorizationStrategy)
        {
            _offensiveRocketTrajectorization = offensiveRocketTrajectorization.AssertNotNull();
            _defensiveRocketTrajectorization = defensiveRocketTrajectorization.AssertNotNull();
            _sphericalTrajectorization = sphericalTrajectorization.AssertNotNull();
            _straightTrajectorization = straightTrajectorization.AssertNotNull();
            _planeTrajectorization = planeTrajectorization.AssertNotNull();
            _directionalTrajectorizationStrategy = directionalTrajectorizationStrategy.AssertNotNull();
        }

        /// <summary>
        /// Returns the same injected instance on every call for a known type. The directional
        /// strategy has no TrajectoryType value and cannot be reached through this method.
        /// </summary>
        public ITrajectorizationStrategy GetTrajectoryStrategy(TrajectoryType type)
        {
            switch (type)
            {
                case TrajectoryType.OffensiveRocket:
                    return _offensiveRocketTrajectorization;
                case TrajectoryType.DefensiveRocket:
                    return _defensiveRocketTrajectorization;
                case TrajectoryType.Spherical:
                    return _sphericalTrajectorization;
                case TrajectoryType.Straight:
                    return _straightTrajectorization;
                case TrajectoryType.Plane:
                    return _planeTrajectorization;
                // Any value this switch does not list logs an error and gets a new
                // NullTrajectorization, so callers still receive a strategy they can call rather
                // than null.
                default:
                    BlindLog.Error($"Trying to get trajectory type which doesn't exist: {type}");
                    return new NullTrajectorization();
            }
        }

        /// <summary>
        /// The easing goes in by ref, so whatever the strategy sets up or reassigns shows in the
        /// local that is returned. Every call starts from a new empty easing.
        /// </summary>
        public Easing CreateTrajectory(TrajectoryType type, Vector3 origin, Vector3 destination)
        {
            var trajectory = GetTrajectoryStrategy(type);
            var easing = Easing.CreateEmpty();
            trajectory.GetTrajectory(origin, destination, ref easing);
            return easing;
        }

        /// <summary>
        /// Follows the same create-then-fill steps as CreateTrajectory, passing the extra direction
        /// on to the directional strategy.
        /// </summary>
        public Easing CreateDirectionalTrajectory(Vector3 origin, Vector3 destination, Vector3 direction)
        {
            var easing = Easing.CreateEmpty();
            _directionalTrajectorizationStrategy.GetTrajectory(origin, destination, direction, ref easing);
            return easing;
        }
    }
}
