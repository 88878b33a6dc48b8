/*
 * Attack-targeting state for the currently selected nations. On entry it copies the selection into
 * a local list, draws each nation's rocket ranges, enables manual-defend markers and listens for
 * each nation's disposal. While the player aims on the globe, AttackStart checks each origin's
 * angular range and shows trajectories with a confirm indicator, or shows an out-of-range
 * indicator when no nation reaches. On confirmation each in-range nation runs its attack command
 * and the state asks for Idle, while a tap on a rocket instead sends each selected nation's
 * manual-defend command against it. Exit drops the input, hides ranges, markers and rings, and
 * unhooks the disposal handlers.
 */
using System.Collections.Generic;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.DataManagement;
using Ralvevik.MVRP.Storage;
using Evdarel.Rockets;
using Evdarel.Easings;
using Evdarel.Game.Session;
using Evdarel.GlobeInput;
using Evdarel.Globe;
using Evdarel.Nations;
using Evdarel.Rockets.Offenders;
using Evdarel.Rockets.View;
using Evdarel.Session;
using Evdarel.Superpowers;
using Evdarel.Trajectories;
using Evdarel.Utilities.Logging;
using JetBrains.Annotations;
using UnityEngine;
using Zenject;

namespace Evdarel.Game.State
{
    [UsedImplicitly]
    public sealed class GameSessionSingleAttackState : GameSessionAttackState
    {
        //REFERENCES:
        private readonly IAttackIndicator _outOfRangeIndicator;
        private readonly ISingletonStorage<IGameSession> _gameSessionStorage;
        private readonly IOffendersRepository _offendersRepository;
        private readonly IEntitiesStorage<IOffender> _offendersStorage;
        private readonly IEntitiesStorage<ISuperpower> _superpowersStorage;
        private readonly IManualDefendMarker _defendMarker;
        private readonly IRocketRangeDrawer _rangeDrawer;
        private readonly IInput<AttackInputData, InputSignal> _attackInput;
        private readonly ITrajectorizationStrategy _trajectorizationStrategy;
        private readonly IRadialMenu _radialMenu;
        /// <summary>
        /// Local copy of the session selection taken in EnterImpl; disposed nations are removed
        /// from it, and ExitImpl clears it.
        /// </summary>
        private readonly List<INation> _selectedNations;

        //CACHE:
        private Easing _easing;
        private ISuperpower _superpower;
        /// <summary>
        /// Set by AttackStart when at least one selected nation reaches the pointed position; while
        /// it is false, OnAttackPassed reruns AttackStart instead of attacking.
        /// </summary>
        private bool _hasValidTarget;

        //CONSTRUCTOR:
        public GameSessionSingleAttackState(IInput<AttackInputData, InputSignal> attackInput, IInput<PositionConstraintData, InputSignal> tapInput, ISingletonStorage<IGameSession> gameSessionStorage, ISingletonStorage<ISession> sessionStorage, IEntitiesStorage<ISuperpower> superpowersStorage, IEntitiesStorage<IOffender> offendersStorage, ITrajectorizationStrategy trajectorizationStrategy, ITrajectoryRenderer trajectoryRendererCollection, IDataRepositoryReader dataReader, INationsController nationsController, IManualDefendMarker defendMarker, IAttackIndicator attackIndicator, [Inject(Id = "TemporaryAttackIndicator")] IAttackIndicator outOfRangeIndicator, IGlobeInfo globe, IRocketRangeDrawer rangeDrawer, IOffendersRepository offendersRepository, IRadialMenu radialMenu) : base(tapInput, gameSessionStorage, sessionStorage, dataReader, nationsController, globe, attackIndicator, trajectoryRendererCollection)
        {
            _outOfRangeIndicator = outOfRangeIndicator.AssertNotNull();
            _offendersRepository = offendersRepository.AssertNotNull();
            _offendersStorage = offendersStorage.AssertNotNull();
            _superpowersStorage = superpowersStorage.AssertNotNull();
            _gameSessionStorage = gameSessionStorage.AssertNotNull();
            _defendMarker = defendMarker.AssertNotNull();
            _rangeDrawer = rangeDrawer.AssertNotNull();
            _attackInput = attackInput.AssertNotNull();
            _trajectorizationStrategy = trajectorizationStrategy.AssertNotNull();
            _radialMenu = radialMenu.AssertNotNull();
            _selectedNations = new List<INation>();
            //cache:
            _easing = Easing.CreateEmpty();
        }
        
        
        //PROPERTIES:
        public override GameSessionStateType Type => GameSessionStateType.AttackPending;

        
        //METHODS:
        protected override void EnterImpl()
        {
            // The input receives AttackStart, HideVisuals and IsValidAttackTarget as callbacks
            // along with the confirm time and distance, and it reports the outcome to
            // OnAttackPassed or OnAttackFailed.
            _attackInput.ExpectInput(new AttackInputData(ExpectedPositionConstraint.Globe, AttackConfirmTime, AttackConfirmDistance, AttackStart, HideVisuals, IsValidAttackTarget), OnAttackPassed, OnAttackFailed);
            // The superpower comes from the first selected nation's owner, so the selection must
            // not be empty, and every nation's range levels are read from this one superpower.
            _superpower = _superpowersStorage.FirstOrDefault(s => s.StaticData.SuperpowerId == _gameSessionStorage.Value.SelectedNations[0].Owner);
            for (int i = 0; i < _gameSessionStorage.Value.SelectedNations.Count; i++)
            {
                INation nation = _gameSessionStorage.Value.SelectedNations[i];
                _selectedNations.Add(nation);
                WeaponType[] rocketsAvailable = nation.Silos.Available;
                _rangeDrawer.DrawRanges(nation.Country.Position, rocketsAvailable, _superpower);
                _defendMarker.Enable(nation);
                // Lets a nation destroyed during targeting drop out of the local list; ExitImpl
                // removes this handler.
                nation.Disposing += OnSelectedNationDestroyed;
            }

            //RESET STATE:
            _hasValidTarget = false;
        }

        /// <summary>
        /// Hides old trajectories, then draws one per nation whose range covers the point. For
        /// example, with two nations of which only one is in range, one trajectory shows with the
        /// normal indicator; with none in range, visuals are hidden and the out-of-range indicator
        /// appears instead.
        /// </summary>
        private void AttackStart(InputSignal signal)
        {
            _hasValidTarget = false;
            TrajectoryRendererCollection.HideTrajectories();
            for (int i = 0; i < _selectedNations.Count; i++)
            {
                INation origin = _selectedNations[i];
                Vector3 source = origin.Country.Position;
                if (IsPointInRange(origin, signal.Position))
                {
                    _hasValidTarget = true;
                    _trajectorizationStrategy.GetTrajectory(source, signal.Position, ref _easing);
                    TrajectoryRendererCollection.ShowTrajectory(_easing);
                }
            }
            if (_hasValidTarget)
            {
                AttackIndicator.Show(signal.Position, AttackConfirmTime);
            }
            else
            {
                HideVisuals();
                _outOfRangeIndicator.Show(signal.Position, AttackConfirmTime);
            }
        }

        /// <summary>
        /// Measures the angle between the target and the origin's direction from the globe centre,
        /// then checks it against the combined band of the nation's available rockets. For example,
        /// a target 90° away gives about 1.571 rad, which is in range if min ≤ 1.571 ≤ max.
        /// </summary>
        private bool IsPointInRange(INation origin, Vector3 target)
        {
            Vector3 source = origin.Country.Position;
            // Vector3.Angle returns degrees, so Deg2Rad puts the angle in the same radian units as
            // the limits from GetMinMaxRange.
            float range = Vector3.Angle(target, source.normalized) * Mathf.Deg2Rad;
            WeaponType[] rocketsAvailable = origin.Silos.Available;
            GetMinMaxRange(rocketsAvailable, out float min, out float max);

            return range >= min && range <= max;
        }

        /// <summary>
        /// Handlers are removed before the list is cleared, because afterwards the nations are no
        /// longer reachable to unhook.
        /// </summary>
        protected override void ExitImpl()
        {
            _attackInput.DropExpectation();
            _rangeDrawer.HideRanges();
            _defendMarker.DisableAll();
            for (var i = 0; i < _selectedNations.Count; i++)
            {
                _selectedNations[i].Disposing -= OnSelectedNationDestroyed;
            }
            _selectedNations.Clear();
            _radialMenu.HideRings();
        }

        private void OnAttackPassed(InputSignal signal)
        {
            // A confirmation without a valid target acts like a fresh press: visuals are rebuilt
            // for this position and the state stays.
            if (!_hasValidTarget)
            {
                AttackStart(signal);
                return;
            }
            bool attackSuccessful = false;
            
            for (int i = 0; i < _selectedNations.Count; i++)
            {
                INation origin = _selectedNations[i];
                // The target check does not depend on the nation; only the range test differs
                // between origins.
                if (IsValidAttackTarget(signal.Object) && IsPointInRange(origin, signal.Position))
                {
                    attackSuccessful = true;
                    Attack(origin, signal.Position);
                }
            }

            // No nation passed both checks, so the state stays and redraws for this position.
            if (!attackSuccessful)
            {
                AttackStart(signal);
                return;
            }
            
            HideVisuals();
            NotifyTransitionRequested(GameSessionStateType.Idle);
        }

        /// <summary>
        /// A tap on a rocket makes each nation in the session selection, not the local list, try a
        /// manual defence against it and then returns to Idle; any other tap goes to the base
        /// handling.
        /// </summary>
        protected override void OnTapPassed(InputSignal signal)
        {
            if (TryGetRocket(signal.Object, out RocketView rocket))
            {
                for (int i = 0; i < _gameSessionStorage.Value.SelectedNations.Count; i++)
                {
                    INation nation = _gameSessionStorage.Value.SelectedNations[i];
                    Defend(nation, rocket);
                }
                NotifyTransitionRequested(GameSessionStateType.Idle);
                HideVisuals();
                return;
            }
            base.OnTapPassed(signal);
        }

        private void Attack(INation origin, Vector3 target)
        {
            var command = origin.AttackCommand;
            // The `?.` with `!= true` skips both a null command and CanExecute returning false.
            if (command?.CanExecute(target) != true)
            {
                return;
            }

            command.Execute(target);
        }

        private void Defend(INation nation, RocketView rocket)
        {
            // The rocket view is matched to its model by ModelId; if no model matches, the error
            // is logged and this nation does not defend.
            IOffender offender = _offendersStorage.FirstOrDefault(r => r.Id == rocket.ModelId);
            if (offender == null)
            {
                BlindLog.Error($"Rocket model with id {rocket.ModelId} doesn't exist");
                return;
            }

            var command = nation.ManualDefendCommand;
            if (command?.CanExecute(offender) != true)
            {
                return;
            }

            command.Execute(offender);
        }

        private void OnAttackFailed()
        {
            HideVisuals();
            NotifyTransitionRequested(GameSessionStateType.Idle);
        }

        /// <summary>
        /// Nations not in the local list are ignored; when the last one is removed no origin
        /// remains, so the state falls back to Idle.
        /// </summary>
        private void OnSelectedNationDestroyed(Ralvevik.MVRP.Model.IModel model)
        {
            var nation = (INation)model;
            if (!_selectedNations.Remove(nation))
            {
                return;
            }

            nation.Disposing -= OnSelectedNationDestroyed;
            
            if (_selectedNations.Count == 0)
            {
                NotifyTransitionRequested(GameSessionStateType.Idle);
            }
        }

        /// <summary>
        /// Takes the smallest minimum and the largest level-dependent maximum over the available
        /// rockets, both scaled by π, so a value of 1 means the opposite side of the globe. For
        /// example, ranges 0.1–0.5 and 0.2–0.8 give 0.1π to 0.8π. With no rockets, min stays
        /// float.MaxValue and max stays float.MinValue, so no point is in range.
        /// </summary>
        private void GetMinMaxRange(WeaponType[] rocketsAvailable, out float minRange, out float maxRange)
        {
            minRange = float.MaxValue;
            maxRange = float.MinValue;
            for (int i = 0; i < rocketsAvailable.Length; i++)
            {
                // The superpower's level for this rocket selects the entry in MaxGlobeRange; the
                // minimum range has no level.
                int levelIndex = _superpower.GetRocketLevelIndex(rocketsAvailable[i]);
                OffenderData offenderData = _offendersRepository.GetOffenderData(rocketsAvailable[i]);
                float max = offenderData.MaxGlobeRange[levelIndex] * Mathf.PI;
                float min = offenderData.MinGlobeRange * Mathf.PI;
                if (max > maxRange)
                {
                    maxRange = max;
                }
                if (min < minRange)
                {
                    minRange = min;
                }
            }
        }
    }
}
