/*
 * Launches defensive rockets at incoming offenders. Both Intercept overloads look up the
 * superpower's rocket level. LaunchDefender then creates a Defend action from that level's
 * reaction time, builds a trajectory from start to the interception point and creates a defender
 * model. When the action completes, the target may lose hit points, depending on its evade chance.
 * Only the nation overload spends a silo rocket and starts a cooldown.
 */
using System;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.MVRP.Model;
using Ralvevik.MVRP.Storage;
using Evdarel.Cooldowns;
using Evdarel.Easings;
using Evdarel.GameActions;
using Evdarel.Nations;
using Evdarel.Rockets.Data;
using Evdarel.Rockets.Offenders;
using Evdarel.Superpowers;
using Evdarel.Trajectories;
using Evdarel.Utilities.Logging;
using JetBrains.Annotations;
using UnityEngine;

namespace Evdarel.Rockets.Defenders
{
    [UsedImplicitly]
    public sealed class DefensiveRocketsController : RocketsController, IDefensiveRocketsController
    {
        private readonly IEntitiesStorage<ISuperpower> _superpowersStorage;
        private readonly IModelFactory<IDefender, DefenderInitializationData> _defendersFactory;
        private readonly TrajectoryProvider _trajectoryProvider;

        public DefensiveRocketsController(IRocketsRepository rocketsRepository,
            IModelFactory<ICooldown, IGameAction> cooldownFactory,
            GameActionFactory gameActionsFactory,
            IModelFactory<IDefender, DefenderInitializationData> defendersFactory, 
            IEntitiesStorage<ISuperpower> superpowersStorage,
            TrajectoryProvider trajectoryProvider) : base(rocketsRepository, cooldownFactory, gameActionsFactory)
        {
            _defendersFactory = defendersFactory.AssertNotNull();
            _superpowersStorage = superpowersStorage.AssertNotNull();
            _trajectoryProvider = trajectoryProvider.AssertNotNull();
        }

        public IGameAction Intercept(INation from, Vector3 interceptionPoint, IOffender target, DefenderData defenderData)
        {
            // Precondition: a superpower whose id equals the nation's Owner must be in storage.
            // Otherwise FirstOrDefault yields null and the next line cannot run.
            var power = _superpowersStorage.FirstOrDefault(s => s.StaticData.SuperpowerId == from.Owner);
            var level = power.GetRocketLevelIndex(defenderData);
            // The defender launches from the nation's country position.
            var start = from.Country.Position;
            var action = LaunchDefender(from.Owner, interceptionPoint, target, defenderData, level, start);
            // The silo rocket is spent and the cooldown started only after the launch is set up.
            UpdateNationPostLaunch(from, defenderData, power);
            return action;
        }

        public IGameAction Intercept(int superpowerId, Vector3 start, Vector3 interceptionPoint, IOffender target, DefenderData defenderData)
        {
            // Same precondition as the nation overload: the id must match a stored superpower.
            var level = _superpowersStorage.FirstOrDefault(s => s.StaticData.SuperpowerId == superpowerId).GetRocketLevelIndex(defenderData);
            return LaunchDefender(superpowerId, interceptionPoint, target, defenderData, level, start);
        }

        private IGameAction LaunchDefender(int superpowerId, Vector3 interceptionPoint, IOffender target, DefenderData defenderData, int level, Vector3 start)
        {
            // The level picks the reaction time. Example: level 1 with ReactionTime {2, 1.5}
            // passes 1.5.
            var action = CreateAction(superpowerId, defenderData.ReactionTime[level], GameActionType.Defend);
            // If WhenType returns null, no completion handler is attached and the target is never
            // damaged by this launch.
            action.WhenType(GameActionType.Defend)?.SubscribeToStateCompleted(_ => OnDefenseCompleted(target, defenderData));
            var trajectory = _trajectoryProvider.CreateTrajectory(defenderData.Trajectory, start, interceptionPoint);
            var initializationData = new DefenderInitializationData(start, interceptionPoint, trajectory, target, action, defenderData, level);
            // The created model is not kept here; callers follow the launch through the returned
            // action.
            _defendersFactory.Create(initializationData);
            BlindLog.Info($"{defenderData.Type} of power {superpowerId} intercepts {target.OffenderData.Type} of power {target.OwnerId}");
            return action;
        }

        private void UpdateNationPostLaunch(INation from, DefenderData defenderData, ISuperpower power)
        {
            from.Silos.GetRockets(defenderData.Type).Spend();
            StartCooldown(power, from, defenderData.Type, GameActionType.Defend);
        }

        private void OnDefenseCompleted(IOffender target, DefenderData defenderData)
        {
            // Random.value lies in [0,1], and the defender hits when the roll is at least
            // EvadeChance. Example: EvadeChance 0.3 hits about 70% of the time. A target whose
            // Action is null takes no damage.
            if (target.Action != null && UnityEngine.Random.value >= target.OffenderData.EvadeChance)
            {
                target.HitPoints -= defenderData.RocketDamage;
            }
        }
    }
}
