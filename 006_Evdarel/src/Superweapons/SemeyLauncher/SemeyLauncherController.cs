/*
 * Controls the Semey launcher superweapon. UseImpl builds a three-phase game action (construct,
 * spawn, deconstruct) for the superpower. It then creates a Semey record holding the start,
 * target, superpower id and that action. When any record is added to the Semey storage,
 * OnSemeyAdded schedules one callback per child rocket still to be fired, all on the spawn phase.
 * Each callback launches a child offender from a rotated spawn point toward a spread target and
 * increments the record's launched count. Child count, phase times, spread and build time are read
 * from the data repository, and spawn points come from baked weapon data.
 */
using System;
using Ralvevik.DataManagement;
using Ralvevik.MVRP.Storage;
using Evdarel.Ability;
using Evdarel.Ability.State;
using Evdarel.BakedData;
using Evdarel.Cooldowns;
using Evdarel.GameActions;
using Evdarel.Rockets;
using Evdarel.Rockets.Offenders;
using Evdarel.Superpowers;
using JetBrains.Annotations;
using UnityEngine;
using static Ralvevik.BlindUtilities.DebugUtilities.BlindAssertions;

namespace Evdarel.Superweapons.SemeyLauncher
{
    [UsedImplicitly]
    public class SemeyLauncherController : SuperweaponController, IDisposable
    {
        private readonly OffenderData                   _semeyChildData;
        private readonly IActionCallbacksInput          _actionCallbacks;
        private readonly OffensiveRocketLauncher        _rocketLauncher;
        private readonly SemeyFactory                   _semeyFactory;
        private readonly IEntitiesStorage<ISemey>       _semeysStorage;
        private readonly GameActionFactory              _gameActionFactory;
        private readonly DefaultSuperweaponStateMachine.Factory _stateMachineFactory;
        private readonly FixedTimeCooldownFactory.Provider      _cooldownFactoryProvider;

        private readonly int       _childCount;
        private readonly float     _shootTime;
        private readonly float     _spread;
        private readonly float     _buildTime;
        private readonly float     _prepareTime;
        private readonly WeaponData _semeyData;

        /// <summary>
        /// Spread is converted from degrees to radians and added to the child impact radius; 10
        /// degrees with radius 0.1 gives about 0.1745 + 0.1 = 0.2745.
        /// </summary>
        public override float        EffectRange => _spread * Mathf.Deg2Rad + _semeyChildData.ImpactRadius;
        public override WeaponType   Superweapon => WeaponType.SemeyLauncher;

        public SemeyLauncherController(
          IOffendersRepository            offendersRepository,
          IDataRepositoryReader                  dataReader,
          SemeyFactory                    semeyFactory,
          GameActionFactory               gameActionFactory,
          IEntitiesStorage<ISemey>        semeyStorage,
          WeaponBakedDataProvider         _bakedDataProvider,
          IActionCallbacksInput           actionCallbacks,
          OffensiveRocketLauncher         rocketLauncher,
          DefaultSuperweaponStateMachine.Factory stateMachineFactory,
          FixedTimeCooldownFactory.Provider      cooldownFactoryProvider)
        {
            _semeyChildData = offendersRepository.GetOffenderData(WeaponType.Semey_CHILD);
            _childCount = dataReader.Read(" SemeyLauncher", "Rocket Amount") .GetInt();
            _prepareTime = dataReader.Read(" SemeyLauncher", "Prepare Time") .GetFloat();
            _shootTime = dataReader.Read(" SemeyLauncher", "Shoot Time").GetFloat();
            _spread = dataReader.Read(" SemeyLauncher", "Spread Degrees").GetFloat();
            _buildTime = dataReader.Read(" SemeyLauncher", "Build Time").GetFloat();
            _gameActionFactory = gameActionFactory.AssertNotNull();
            _semeyFactory = semeyFactory.AssertNotNull();
            _semeysStorage = semeyStorage.AssertNotNull();
            _actionCallbacks = actionCallbacks.AssertNotNull();
            _rocketLauncher = rocketLauncher.AssertNotNull();
            _stateMachineFactory = stateMachineFactory.AssertNotNull();
            _cooldownFactoryProvider = cooldownFactoryProvider.AssertNotNull();
            _semeyData = _bakedDataProvider.GetData(WeaponType.SemeyLauncher);

            // Every Semey added to the storage gets its launches scheduled, not only those created
            // by UseImpl, and Dispose removes this handler.
            _semeysStorage.Added += OnSemeyAdded;
        }

        protected override IGameAction UseImpl(ISuperpower superpower, Vector3 target, GameObject targetObject)
        {
            Vector3 start = superpower.Capital.Country.Position;
            int id = superpower.StaticData.SuperpowerId;
            // Construct and deconstruct both use _prepareTime, and only the spawn phase uses
            // _shootTime.
            IGameAction action = _gameActionFactory.Create(
                new GameActionInitializationData(id, _prepareTime, GameActionType.Construct),
                new GameActionInitializationData(id, _shootTime , GameActionType.Spawn),
                new GameActionInitializationData(id, _prepareTime, GameActionType.Deconstruct));
            _semeyFactory.Create(new SemeyData(start, target, superpower.StaticData.SuperpowerId, action));

            return action;
        }


        public override IAbilityStateMachine MakeStateMachine(IAbility ability, string researchName)
        {
            // The cooldown between uses is the configured build time, tied to the ability's owner.
            return _stateMachineFactory.Create(ability, this,
                _cooldownFactoryProvider.Create(ability.Owner, _buildTime), researchName);
        }

        public void Dispose() { _semeysStorage.Added -= OnSemeyAdded; }

        private void OnSemeyAdded(ISemey semey)
        {
            IGameAction shootAction = semey.Action.WhenType(GameActionType.Spawn);
            // With _shootTime 2, a spawn phase duration of 2 and 4 children, timeOffset is 2 / (2
            // * 4) = 0.25, so callbacks go at 0.25, 0.5, 0.75 and 1.
            float timeOffset = _shootTime / (shootAction.Duration * _childCount);
            // Starting at ChildrenLaunched skips children already fired; with 1 of 4 launched,
            // only i = 1 to 3 are scheduled, at 2, 3 and 4 times timeOffset, so they keep their
            // original slots.
            for (int i = semey.ChildrenLaunched; i < _childCount; i++)
                _actionCallbacks.AddCallback(shootAction, (i + 1) * timeOffset, () => LaunchChild(semey));
        }

        private void LaunchChild(ISemey semey)
        {
            // Each child gets its own spread target around the shared Semey target.
            Vector3 target = RocketsUtility.AddSpread(semey.Target, _spread);
            Vector3 start = semey.Start;
            
            Quaternion rot = SemeyUtility.FaceTargetWithUpPrimary(target, start);
            SpawnPoint spawnPoint = _semeyData.SpawnPoints[0];
            // The first baked spawn point is a local offset, rotated into world space by the
            // launcher's orientation, so the rocket leaves from that point rather than from the
            // Semey start.
            start += rot * spawnPoint.Point;
            
            _rocketLauncher.LaunchAttack(start, target, semey.Owner, _semeyChildData);
            // Incremented after each launch, and OnSemeyAdded reads this count to know which
            // children remain.
            semey.ChildrenLaunched++;
        }
    }
}
