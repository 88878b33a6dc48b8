/*
 * Launches a main rocket that is interrupted once its action's progress passes a configured split
 * point. It is replaced by a configured number of child rockets, which start from the trajectory
 * position at that split point and head to randomly spread destinations. Each child whose action
 * completes sets the nations in its damage distribution on fire. Subscriptions for each rocket are
 * held in two dictionaries keyed by action id, and each entry is removed when its action completes
 * or is cancelled. Dispose releases whatever remains and unhooks the storage event.
 */
using System;
using System.Collections.Generic;
using Ralvevik.DataManagement;
using Ralvevik.MVRP.Storage;
using Evdarel.Ability;
using Evdarel.Ability.State;
using Evdarel.Cooldowns;
using Evdarel.GameActions;
using Evdarel.Rockets;
using Evdarel.Rockets.Offenders;
using Evdarel.Superpowers;
using Evdarel.Superweapons.NationFire;
using JetBrains.Annotations;
using UniRx;
using UnityEngine;
using static Ralvevik.BlindUtilities.DebugUtilities.BlindAssertions;

namespace Evdarel.Superweapons {
    [UsedImplicitly]
    public sealed class DamascusBurnerController : SuperweaponController, IDisposable {
        public DamascusBurnerController(
                IDataRepositoryReader repositoryReader,
                DefaultSuperweaponStateMachine.Factory stateMachineFactory,
                FixedTimeCooldownFactory.Provider cooldownFactoryProvider,
                OffensiveRocketLauncher launcher,
                IOffendersRepository offendersRepository,
                IEntitiesStorage<IOffender> attacksStorage,
                INationsFireController nationsFire) {
            _stateMachineFactory = stateMachineFactory.AssertNotNull();
            _cooldownFactoryProvider = cooldownFactoryProvider.AssertNotNull();
            _launcher = launcher.AssertNotNull();
            _attacksStorage = attacksStorage.AssertNotNull();
            _nationsFire = nationsFire.AssertNotNull();

            // Every offender added after construction is routed to OnRocketShot until Dispose
            // removes the handler.
            _attacksStorage.Added += OnRocketShot;

            _buildTime = repositoryReader.Read(" DamascusBurner", "BuildTime").GetFloat();
            _splitProgress = repositoryReader.Read(" DamascusBurner", "SplitProgress").GetFloat();
            _childrenCount = repositoryReader.Read(" DamascusBurner", "ChildrenCount").GetInt();
            _childTimeVariation = repositoryReader.Read(" DamascusBurner", "ChildTravelTimeVariation").GetFloat();
            _childAngleVariation = repositoryReader.Read(" DamascusBurner", "ChildAngleVariation").GetFloat();
            // Both terminal states end a rocket's tracking, so a cancelled action is cleaned up
            // the same way as a completed one.
            _exitStates = new List<GameActionState> {
                GameActionState.Completed,
                GameActionState.Cancelled
            };

            _mainRocketData = offendersRepository.GetOffenderData(WeaponType.Damascus);
            _childRocketData = offendersRepository.GetOffenderData(WeaponType.Damascus_CHILD);

            // Stretches the main rocket's first delivery time so the split point comes at roughly
            // the configured time if progress grows linearly with time. Example: a delivery time
            // of 10 with split 0.5 becomes 20, and half of 20 is 10.
            _mainRocketData.DeliveryTime[0] /= _splitProgress;

            _rockets = new DictionaryDisposable<int, CompositeDisposable>();
            _shrapnels = new DictionaryDisposable<int, CompositeDisposable>();
        }

        protected override IGameAction UseImpl(ISuperpower superpower, Vector3 target, GameObject targetObject) {
            Vector3 origin = superpower.Capital.Country.Position;
            int superpowerId = superpower.StaticData.SuperpowerId;
            return _launcher.LaunchAttack(origin, target, superpowerId, _mainRocketData).Action;
        }

        public override IAbilityStateMachine MakeStateMachine(IAbility ability, string researchName) {
            IAbilityCooldownFactory cooldownFactory = _cooldownFactoryProvider.Create(ability.Owner, _buildTime);
            return _stateMachineFactory.Create(ability, this, cooldownFactory, researchName);
        }

        private void OnRocketShot(IOffender offender) {
            if (offender.OffenderData.Type == WeaponType.Damascus) {
                var disposable = new CompositeDisposable();
                IGameAction action = offender.Action;
                // Keyed by action id, so the exit handler below can find and drop this rocket's
                // entry.
                _rockets[action.Id] = disposable;

                // The comparison is strictly greater, so progress exactly equal to _splitProgress
                // does not split. Children are launched first, then the main action is
                // interrupted.
                action.GetProperty<float>("Progress")
                      .Where(f => f > _splitProgress)
                      .Subscribe(_ => {
                           SplitIntoChunks(offender);
                           action.Interrupt();
                       })
                      .AddTo(disposable);

                // Drops this rocket's entry once its action completes or is cancelled, including
                // after the interrupt above.
                action.SubscribeToState(_exitStates, _ => { _rockets.Remove(action.Id); })
                      .AddTo(disposable);
            } else if (offender.OffenderData.Type == WeaponType.Damascus_CHILD) {
                IGameAction action = offender.Action;
                var disposable = new CompositeDisposable();
                _shrapnels[action.Id] = disposable;
                // Fire starts only on Completed, so a cancelled child sets nothing on fire.
                action.SubscribeToStateCompleted(_ => _nationsFire.SetNationsOnFire(offender.DamageDistribution.Keys))
                      .AddTo(disposable);

                action.SubscribeToState(_exitStates, _ => { _shrapnels.Remove(action.Id); })
                      .AddTo(disposable);
            }
        }

        private void SplitIntoChunks(IOffender bigRocket) {
            // Children start from the trajectory sampled at the split progress, not at the
            // slightly later progress where the split actually fired.
            Vector3 launchPosition = bigRocket.Trajectory.Sample(_splitProgress);
            for (int i = 0; i < _childrenCount; ++i) {
                // Each child's destination is spread independently around the main rocket's
                // destination.
                var destination = RocketsUtility.AddSpread(bigRocket.Destination, _childAngleVariation);
                // Travel time is the child's base delivery time plus a uniform offset in
                // ±variation. Example: base 4 and variation 1 give a time between 3 and 5.
                GameActionInitializationData[] data = {
                    new GameActionInitializationData(bigRocket.OwnerId,
                        _childRocketData.DeliveryTime[0]
                      + UnityEngine.Random.Range(-_childTimeVariation, _childTimeVariation),
                        GameActionType.Attack)
                };
                var launchData = new LaunchData(launchPosition, destination, bigRocket.Action.Owner, _childRocketData,
                    GameActionState.Cancelled, data);

                _launcher.Launch(launchData);
            }
        }

        /// <summary>
        /// Releases all remaining per-rocket subscriptions, then stops listening for new offenders.
        /// </summary>
        public void Dispose() {
            _rockets?.Dispose();
            _shrapnels?.Dispose();
            _attacksStorage.Added -= OnRocketShot;
        }

        private readonly OffensiveRocketLauncher _launcher;
        private readonly float _buildTime;
        private readonly float _splitProgress;
        private readonly int _childrenCount;
        private readonly float _childTimeVariation;
        private readonly float _childAngleVariation;

        private readonly List<GameActionState> _exitStates;
        private readonly OffenderData _mainRocketData;
        private readonly OffenderData _childRocketData;

        private readonly DictionaryDisposable<int, CompositeDisposable> _rockets;
        private readonly DictionaryDisposable<int, CompositeDisposable> _shrapnels;
        private readonly IEntitiesStorage<IOffender> _attacksStorage;
        private readonly INationsFireController _nationsFire;

        private readonly DefaultSuperweaponStateMachine.Factory _stateMachineFactory;
        private readonly FixedTimeCooldownFactory.Provider _cooldownFactoryProvider;

        /// <summary>
        /// Adds the angle variation converted to radians to the child impact radius. Example: 10
        /// degrees gives about 0.1745 plus the radius.
        /// </summary>
        public override float EffectRange =>
                _childAngleVariation * Mathf.Deg2Rad  + _childRocketData.ImpactRadius;

        public override WeaponType Superweapon => WeaponType.Damascus;
    }
}
