/*
 * Decides which incoming enemy rockets a nation can intercept, and launches the interception. A
 * nation's defender is the first silo, in array order, that has a ready rocket of a defender type.
 * A rocket qualifies when another owner owns it, no defensive rocket already targets it, and its
 * current position is within the defender's range of the nation's country. Distances are compared
 * squared against the squared range, which avoids square roots. Defend aims at where the target
 * will be once the defender's reaction time has passed, with the superpower's upgrade level
 * choosing that time.
 */
using System.Collections.Generic;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.MVRP.Storage;
using Evdarel.Nations;
using Evdarel.Rockets.Defenders;
using Evdarel.Rockets.Offenders;
using Evdarel.Superpowers;
using Evdarel.Tutorial;
using JetBrains.Annotations;
using UnityEngine;

namespace Evdarel.Rockets
{
    [UsedImplicitly]
    public sealed class DefenseService
    {
        /// <summary>
        /// Filled by the CanDefend overloads only when they return true, then passed to Defend.
        /// </summary>
        public sealed class DefenseInfo
        {
            public IOffender Target { get; set; }
            public DefenderData Defender { get; set; }
        }

        private readonly IDefensiveRocketsController _defensiveRocketsController;
        private readonly IEntitiesStorage<IOffender> _offensiveRocketsStorage;
        private readonly IEntitiesStorage<IDefender> _defensiveRocketsStorage;
        private readonly IEntitiesStorage<ISuperpower> _superpowersStorage;
        private readonly IDefendersRepository _defendersRepository;
        private readonly ITutorialTrigger _tutorialTrigger;

        public DefenseService( IEntitiesStorage<IOffender> offensiveRocketsStorage,
                               IEntitiesStorage<IDefender> defensiveRocketsStorage,
                               IEntitiesStorage<ISuperpower> superpowersStorage,
                               IDefensiveRocketsController defensiveRocketsController,
                               IDefendersRepository defendersRepository,
                               ITutorialTrigger tutorialTrigger )
        {
            _offensiveRocketsStorage    = offensiveRocketsStorage.AssertNotNull();
            _defensiveRocketsStorage    = defensiveRocketsStorage.AssertNotNull();
            _defensiveRocketsController = defensiveRocketsController.AssertNotNull();
            _superpowersStorage         = superpowersStorage.AssertNotNull();
            _defendersRepository        = defendersRepository.AssertNotNull();
            _tutorialTrigger            = tutorialTrigger.AssertNotNull();
        }

        /// <summary>
        /// Appends to the caller's list without clearing it and skips rockets already present;
        /// nothing is added when the nation has no ready defender.
        /// </summary>
        public void GetPossibleTargetsNonAlloc( INation nation, IList<IOffender> targets )
        {
            if( !TryGetDefender( nation, out DefenderData defender ) )
                return;

            float defenseRange = defender.DefenseRange * defender.DefenseRange;

            for( int i = 0, count = _offensiveRocketsStorage.Entities.Count; i < count; i++ )
            {
                IOffender offensiveRocket = _offensiveRocketsStorage.Entities[i];

                if( offensiveRocket.OwnerId == nation.Owner ||
                    IsRocketAlreadyTargeted( offensiveRocket ) ||
                    GetSqrDistanceToRocket( nation, offensiveRocket ) >= defenseRange ||
                    targets.Contains( offensiveRocket ) )
                {
                    continue;
                }

                targets.Add( offensiveRocket );
            }
        }

        /// <summary>
        /// Picks the closest eligible enemy rocket and succeeds if it lies within range, with the
        /// limit included; on success it fills info and fires the first defense tutorial step.
        /// </summary>
        public bool CanDefend( INation nation, DefenseInfo info )
        {
            if( !TryGetDefender( nation, out DefenderData defender ) )
                return false;

            IOffender closestTarget = null;
            float minSqrDistance = float.MaxValue;

            for( int i = 0; i < _offensiveRocketsStorage.Entities.Count; i++ )
            {
                IOffender offensiveRocket = _offensiveRocketsStorage.Entities[i];

                if( offensiveRocket.OwnerId == nation.Owner || IsRocketAlreadyTargeted( offensiveRocket ) )
                {
                    continue;
                }

                float rocketDistance = GetSqrDistanceToRocket( nation, offensiveRocket );

                if( rocketDistance < minSqrDistance )
                {
                    minSqrDistance = rocketDistance;
                    closestTarget  = offensiveRocket;
                }
            }

            // If even the closest rocket is out of range, every other rocket is too, so failing
            // here leaves out no valid target.
            if( closestTarget == null || minSqrDistance > defender.DefenseRange * defender.DefenseRange )
            {
                return false;
            }

            info.Target   = closestTarget;
            info.Defender = defender;
            _tutorialTrigger.TriggerTutorialSequence( TutorialStepId.Defend1 );
            return true;
        }

        /// <summary>
        /// Checks one given rocket: unlike the other overload, it also requires the nation to have
        /// no running activity, but it skips the already-targeted check and the tutorial trigger.
        /// </summary>
        public bool CanDefend( INation nation, IOffender rocket, DefenseInfo info )
        {
            if( nation.Activity != null || rocket.OwnerId == nation.Owner || !TryGetDefender( nation, out DefenderData defender ) )
                return false;

            float defenseRange = defender.DefenseRange * defender.DefenseRange;

            if( GetSqrDistanceToRocket( nation, rocket ) > defenseRange )
                return false;

            info.Target   = rocket;
            info.Defender = defender;

            return true;
        }

        public void Defend( INation nation, DefenseInfo info )
        {
            Vector3 interceptionPoint = CalculateInterceptionPoint( nation.Owner, info );
            _defensiveRocketsController.Intercept( nation, interceptionPoint, info.Target, info.Defender );
        }

        /// <summary>
        /// Launches for a superpower from an explicit origin instead of from a nation.
        /// </summary>
        public void Defend( int superpowerId, Vector3 origin, DefenseInfo info )
        {
            Vector3 interceptionPoint = CalculateInterceptionPoint( superpowerId, info );
            _defensiveRocketsController.Intercept( superpowerId, origin, interceptionPoint, info.Target, info.Defender );
        }

        private Vector3 CalculateInterceptionPoint( int superpowerId, DefenseInfo info )
        {
            // The superpower's upgrade level for the defender selects the ReactionTime entry.
            ISuperpower superpower = _superpowersStorage.FirstOrDefault( s => s.StaticData.SuperpowerId == superpowerId );
            int levelIndex = superpower.GetRocketLevelIndex( info.Defender );

            return SampleTrajectoryAfterSeconds( info.Target, info.Defender.ReactionTime[levelIndex] );
        }

        private float GetSqrDistanceToRocket( INation nation, IOffender rocket )
        {
            // Zero seconds samples the rocket's current position on its trajectory.
            Vector3 intersectionPoint = SampleTrajectoryAfterSeconds( rocket, 0 );
            return (nation.Country.Position - intersectionPoint).sqrMagnitude;
        }

        /// <summary>
        /// defenderData stays null when false is returned.
        /// </summary>
        private bool TryGetDefender( INation nation, out DefenderData defenderData )
        {
            Silo[] silos = nation.Silos.SiloArray;
            defenderData = null;

            for( int i = 0; i < silos.Length; i++ )
            {
                WeaponType type = silos[i].Type;

                if( silos[i].ReadyCount <= 0 || !_defendersRepository.IsDefender( silos[i].Type ) )
                    continue;

                defenderData = _defendersRepository.GetDefenderData( type );
                return true;
            }

            return false;
        }

        private bool IsRocketAlreadyTargeted( IOffender offensiveRocket )
        {
            IReadOnlyList<IDefender> defenderRockets = _defensiveRocketsStorage.Entities;

            for( int i = 0; i < defenderRockets.Count; i++ )
            {
                // Identity comparison: a rocket counts as targeted if any live defensive rocket
                // holds this exact instance.
                if( ReferenceEquals( defenderRockets[i].Target, offensiveRocket ) )
                    return true;
            }

            return false;
        }

        private static Vector3 SampleTrajectoryAfterSeconds( IOffender rocket, float seconds )
        {
            // Seconds become a fraction of the action's duration added to its current progress;
            // with progress 0.4, duration 10 and 2 seconds, the trajectory is sampled at 0.6.
            return rocket.Trajectory.Sample( rocket.Action.Progress + seconds / rocket.Action.Duration );
        }
    }
}
