/*
 * Sends an infiltrator from the user's capital to a target and, when its expand phase completes,
 * drops an infiltrator pod there that later conquers the nearest country. UseImpl launches the
 * offender with two phases, attack-and-expand followed by return, both at one speed.
 * OnOffenderAdded subscribes to each infiltrator's unfinished expand phase, and Infiltrate then
 * creates a pod spatial action with its own expand action timed by the pod delay.
 * OnSpatialActionAdded picks up each pod, finds the nearest damage point and, if it is close
 * enough, conquers that country for the pod's owner once the pod's action completes. Dispose
 * removes both storage subscriptions.
 */
using System;
using System.Linq;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.BlindUtilities.Science;
using Ralvevik.BlindUtilities.Science.Coordinates;
using Ralvevik.DataManagement;
using Ralvevik.MVRP.Storage;
using Evdarel.Ability;
using Evdarel.Ability.State;
using Evdarel.BakedData;
using Evdarel.Cooldowns;
using Evdarel.Countries.DamageSystem;
using Evdarel.Expanding;
using Evdarel.GameActions;
using Evdarel.Rockets;
using Evdarel.Rockets.Offenders;
using Evdarel.SpatialTargetActions;
using JetBrains.Annotations;
using UniRx;
using UnityEngine;
using ISpatialTargetAction =Evdarel.SpatialTargetActions.ISpatialTargetAction;

namespace Evdarel.Superweapons
{
    [UsedImplicitly]
    public sealed class InfiltratorController : SuperweaponController, IDisposable
    {
        /// <summary>
        /// Largest spherical angle between a pod and the nearest damage point for that country to
        /// be conquered; farther pods conquer nothing.
        /// </summary>
        private const float MAX_CONQUER_ANGLE_DISTANCE = 2;
        private readonly AirplaneStateMachine.Factory _stateMachineFactory;
        private readonly FixedTimeCooldownFactory.Provider _cooldownsProvider;
        private readonly OffensiveRocketLauncher _rocketLauncher;
        private readonly OffenderData _infiltratorData;
        private readonly ExpansionController _expansionController;
        private readonly IEntitiesStorage<IOffender> _offendersStorage;
        private readonly SpatialTargetActionFactory _spatialTargetActionFactory;
        private readonly IEntitiesStorage<ISpatialTargetAction> _spawnersStorage;
        private readonly GameActionFactory _gameActionFactory;
        private readonly SpawnPoint _spawnPoint;
        private readonly float _buildTime;
        private readonly float _podDelay;
        private readonly DictionaryDisposable<IOffender, IDisposable> _disposables;
        private readonly IDamagePointMesh _damagePointMesh;

        public override float EffectRange => 0;

        public override WeaponType Superweapon => WeaponType.Infiltrators;

        public InfiltratorController(IOffendersRepository           offendersRepository,
                                     OffensiveRocketLauncher        rocketLauncher,
                                     IEntitiesStorage<IOffender>    offendersStorage,
                                     ExpansionController            expansionController,
                                     SpatialTargetActionFactory     spatialTargetFactory,
                                     GameActionFactory              gameActionFactory,
                                     IDamagePointMesh               damagePointMesh,
                                     IEntitiesStorage<ISpatialTargetAction> spawnersStorage,
                                     AirplaneStateMachine.Factory stateMachineFactory,
                                     IWeaponBakedDataProvider       weaponBakedDataProvider,
                                     FixedTimeCooldownFactory.Provider cooldownsProvider,
                                     IDataRepositoryReader                   dataReader)
        {
            _rocketLauncher          = rocketLauncher.AssertNotNull();
            _infiltratorData         = offendersRepository.GetOffenderData(Superweapon);
            _offendersStorage        = offendersStorage.AssertNotNull();
            _expansionController     = expansionController.AssertNotNull();
            _stateMachineFactory     = stateMachineFactory.AssertNotNull();
            _cooldownsProvider       = cooldownsProvider.AssertNotNull();
            _spatialTargetActionFactory = spatialTargetFactory.AssertNotNull();
            _gameActionFactory = gameActionFactory.AssertNotNull();
            _spawnersStorage = spawnersStorage.AssertNotNull();
            _damagePointMesh = damagePointMesh.AssertNotNull();
            _disposables = new DictionaryDisposable<IOffender, IDisposable>();
            // Only the first baked spawn point is used; FirstOrDefault yields the type's default
            // when there are none.
            _spawnPoint = weaponBakedDataProvider.GetData(Superweapon).SpawnPoints.FirstOrDefault();
            _buildTime = dataReader.Read(" Infiltrators", "Build Time").GetFloat();
            // Pod delay is passed to the game action factory when each pod's action is created in
            // Infiltrate.
            _podDelay = dataReader.Read(" Infiltrators", "Pods Conquer Delay").GetFloat();
            
            _offendersStorage.Added += OnOffenderAdded;
            _spawnersStorage.Added  += OnSpatialActionAdded;
        }

        private void OnOffenderAdded(IOffender offender)
        {
            if (offender.OffenderData.Type != WeaponType.Infiltrators) { return; }

            IGameAction expandAction = offender.Action.WhenType(GameActionType.Expand);

            // No pod is dropped if the offender has no expand phase, or if that phase has already
            // completed when the offender is added.
            if (expandAction is not null && expandAction.State != GameActionState.Completed)
            {
                expandAction.SubscribeToStateCompleted(_ => Infiltrate(offender));
            }
        }

        private void Infiltrate(IOffender offender)
        {
            IGameAction action = _gameActionFactory.Create(offender.OwnerId, _podDelay, GameActionType.Expand);
            // The pod is placed at the trajectory point for the offender action's current
            // progress, shifted by the baked spawn point offset.
            Vector3     point  = offender.Trajectory.Sample(offender.Action.Progress) + _spawnPoint.Point;

            // The pod's origin and target are the same point, and it carries the new expand
            // action, which OnSpatialActionAdded waits on.
            _spatialTargetActionFactory.Create(new SpatialTargetActionInitializationData(point, point, offender.OwnerId, SpawnType.InfiltratorPod, action));
        }

        private void OnSpatialActionAdded(ISpatialTargetAction action)
        {
            if (action.SpawnType != SpawnType.InfiltratorPod)
                return;
            
            // Pods are matched to countries through the damage point mesh, as dirty bomb impacts
            // are.
            Spherical   position       = action.Target.ToSpherical();
            DamagePoint nearestCountry = _damagePointMesh.GetNearestPointTo(position);

            if (SphericalMath.LawOfCosinesAngle(nearestCountry.Position, position) > MAX_CONQUER_ANGLE_DISTANCE)
                return;

            // The country is chosen when the pod is added, but it is conquered only when the pod's
            // action completes.
            action.Action.SubscribeToStateCompleted(_ => _expansionController.ConquerImmediate(nearestCountry.CountryId, action.Owner));
        }

        protected override IGameAction UseImpl(Superpowers.ISuperpower superpower, Vector3 target, GameObject targetObject)
        {
            Vector3 origin = superpower.Capital.Country.Position;
            // Speed is the angle in degrees between the target and origin vectors divided by the
            // first delivery time; for 90 degrees and a delivery time of 30 it is 3, and the
            // return phase uses the same value.
            float   speed  = Vector3.Angle(target, origin) / _infiltratorData.DeliveryTime[0];
            int     owner  = superpower.StaticData.SuperpowerId;
            // The first phase carries both Attack and Expand flags, and OnOffenderAdded looks up
            // that phase by Expand.
            var deliveryTime = new[]
                               {
                                   new GameActionInitializationData(owner, speed, GameActionType.Attack | GameActionType.Expand),
                                   new GameActionInitializationData(owner, speed, GameActionType.Return)
                               };
            return _rocketLauncher.Launch(
                new LaunchData(origin, target, superpower.StaticData.SuperpowerId,
                               _infiltratorData,
                               GameActionState.Cancelled, deliveryTime)).Action;
        }

        /// <summary>
        /// Unlike the other superweapons, this one uses the airplane state machine factory and also
        /// passes its weapon type.
        /// </summary>
        public override IAbilityStateMachine MakeStateMachine(IAbility ability, string researchName) =>
            _stateMachineFactory.Create(ability, this, _cooldownsProvider.Create(ability.Owner, _buildTime),
                                        researchName, WeaponType.Infiltrators);

        /// <summary>
        /// Both handlers must be removed here, or the storages keep calling this controller after
        /// disposal.
        /// </summary>
        public void Dispose()
        {
            _spawnersStorage.Added -= OnSpatialActionAdded;
            _offendersStorage.Added  -= OnOffenderAdded;
            _disposables?.Dispose();
        }
    }
}
