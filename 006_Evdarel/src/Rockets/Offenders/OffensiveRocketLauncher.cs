/*
 * Turns LaunchData into a live offender. It builds the game action, forecasts damage around the
 * destination using the radian impact radius, and picks a trajectory. It then bundles these into
 * OffenderInitializationData and asks OffenderFactory to create the offender with the weapon's hit
 * points. The LaunchAttack overloads build a single-attack LaunchData with a Completed crash state
 * and a delivery time chosen by level.
 */
using System.Collections.Generic;
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.Countries.DamageSystem;
using Evdarel.Easings;
using Evdarel.GameActions;
using Evdarel.Trajectories;
using JetBrains.Annotations;
using UnityEngine;

namespace Evdarel.Rockets.Offenders
{
    [UsedImplicitly]
    public sealed class OffensiveRocketLauncher
    {
        private readonly GameActionFactory _gameActionFactory;
        private readonly IDamageDealer _damageDealer;
        private readonly TrajectoryProvider _trajectoryProvider;
        private readonly OffenderFactory _rocketsFactory;

        public OffensiveRocketLauncher(GameActionFactory gameActionFactory, IDamageDealer damageDealer, TrajectoryProvider trajectoryProvider, OffenderFactory offenderFactory)
        {
            _gameActionFactory = BlindAssertions.AssertNotNull(gameActionFactory);
            _damageDealer = BlindAssertions.AssertNotNull(damageDealer);
            _trajectoryProvider = BlindAssertions.AssertNotNull(trajectoryProvider);
            _rocketsFactory = BlindAssertions.AssertNotNull(offenderFactory);
        }

        public IOffender Launch(LaunchData data)
        {
            IGameAction action;

            // With exactly one action, the action is built from that entry's owner, duration and
            // type. With zero or several, the whole array goes to the composite overload.
            if (data.Actions.Length == 1)
            {
                GameActionInitializationData actionInitializationData = data.Actions[0];
                action = _gameActionFactory.Create(actionInitializationData.Owner, actionInitializationData.Duration, actionInitializationData.Type, false);
            }
            else
            {
                action = _gameActionFactory.Create(data.Actions);
            }

            // The damage forecast is computed once at launch from the destination and radius.
            // GetTargetGraphId later reads its largest entry.
            Dictionary<int, int> damageDistribution = _damageDealer.ForecastDamageDistribution(data.Destination, data.OffenderData.ImpactRadius);
            Easing trajectory;

            // Only Directional trajectories use TrajectoryDirection; the other trajectory types
            // ignore it.
            if (data.OffenderData.Trajectory != TrajectoryType.Directional)
            {
                trajectory = _trajectoryProvider.CreateTrajectory(data.OffenderData.Trajectory, data.Start, data.Destination);
            }
            else
            {
                trajectory = _trajectoryProvider.CreateDirectionalTrajectory(data.Start, data.Destination, data.TrajectoryDirection);
            }

            // The superpower id becomes the offender's OwnerId.
            OffenderInitializationData offenderInitializationData = new OffenderInitializationData(data.Start, data.Destination, trajectory, action, data.SuperpowerId, data.OffenderData, data.Level, data.CrashState, damageDistribution);

            return _rocketsFactory.Create(data.OffenderData.HitPoints, offenderInitializationData);
        }

        public IOffender LaunchAttack(Vector3 start, Vector3 to, int superpowerId, OffenderData offenderData, int level = 0)
        {
            // Passes a zero direction, which reaches CreateDirectionalTrajectory if the weapon's
            // trajectory type is Directional.
            return LaunchAttack(start, to, Vector3.zero, superpowerId, offenderData, level);
        }

        public IOffender LaunchAttack(Vector3 start, Vector3 to, Vector3 trajectoryDirection, int superpowerId, OffenderData offenderData, int level = 0)
        {
            // Level selects the duration; for example, level 1 uses DeliveryTime[1], and a level
            // outside the array throws. The superpower owns the single Attack action.
            return Launch(new LaunchData(start, to, trajectoryDirection, superpowerId, offenderData, GameActionState.Completed, new[] { new GameActionInitializationData(superpowerId, offenderData.DeliveryTime[level], GameActionType.Attack) }, level));
        }
    }
}
