/*
 * Runs the state shown while one or more of the player's nations are selected. A radial menu
 * offers actions, time is slowed and the selected countries are highlighted. Enter and Exit set
 * and undo all of this, and selection changes re-run Exit then Enter so the menu and time
 * slow-down follow the current selection. A radial option either moves to another pending state or
 * runs a command on every selected nation and returns to Idle. Tapping countries adds, removes or
 * replaces selections depending on whether the multiselect key is held.
 */
using System;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.MVRP.Storage;
using Evdarel.Game.Session;
using Evdarel.Globe;
using Evdarel.GlobeInput;
using Evdarel.Hotkeys;
using Evdarel.Nations;
using Evdarel.Rockets;
using Evdarel.Session;
using Evdarel.Tutorial;
using JetBrains.Annotations;

namespace Evdarel.Game.State
{
    [UsedImplicitly]
    public sealed class GameSessionUIOpenState : SelectNationState
    {
        private readonly IRadialMenu _radialMenu;
        private readonly ISingletonStorage<IGameSession> _sessionStorage;
        private readonly ITimeManipulationService _timeManipulation;
        private readonly ITutorialTrigger _tutorialTrigger;

        public override GameSessionStateType Type => GameSessionStateType.UIOpen;

        public GameSessionUIOpenState(IInput<PositionConstraintData, InputSignal> input,
                                      IInput<UIOptionConstraint, string> uiInput,
                                      IRadialMenu radialMenu,
                                      IGlobeInfo globe,
                                      ISingletonStorage<IGameSession> gameSessionStorage,
                                      ISingletonStorage<ISession> sessionStorage,
                                      INationsController nationsController,
                                      ITimeManipulationService timeManipulation,
                                      ITutorialTrigger tutorialTrigger,
                                      IMultiselectReporter multiselect) :
            base(input, uiInput, globe, gameSessionStorage, sessionStorage, nationsController, multiselect)
        {
            _radialMenu = radialMenu.AssertNotNull();
            _sessionStorage = gameSessionStorage.AssertNotNull();
            _timeManipulation = timeManipulation.AssertNotNull();
            _tutorialTrigger = tutorialTrigger.AssertNotNull();
        }

        public override void Enter()
        {
            // Both inputs share the failure handler. The string OnPassed handles radial options,
            // and the inherited InputSignal OnPassed handles country taps.
            UIInput.ExpectInput(UIOptionConstraint.RadialUIOption, OnPassed, OnFailed);
            Input.ExpectInput(ExpectedPositionConstraint.Country, OnPassed, OnFailed);

            // While the multiselect key is held the menu stays hidden; OnMultiselectChangedImpl
            // toggles it when the key changes.
            if (!CanMultiselect)
            {
                _radialMenu.SetVisibility(true);
            }

            _timeManipulation.SlowDown();
            SetCountriesSelected(true);
        }

        private void SetCountriesSelected(bool areSelected)
        {
            for (var i = 0; i < _sessionStorage.Value.SelectedNations.Count; i++)
            {
                _sessionStorage.Value.SelectedNations[i].Country.IsSelected = areSelected;
            }
        }

        /// <summary>
        /// Clears the highlight only from nations still in the selection list at the time of the
        /// call.
        /// </summary>
        public override void Exit()
        {
            _radialMenu.SetVisibility(false);
            SetCountriesSelected(false);
            UIInput.DropExpectation();
            Input.DropExpectation();
            _timeManipulation.Reset();
        }

        private void OnPassed(string signal)
        {
            // Rings are locked only for Attack and Expand, before the menu is hidden.
            if (signal == RadialUIOption.Attack || signal == RadialUIOption.Expand)
            {
                _radialMenu.LockRings();
            }

            _radialMenu.SetVisibility(false);
            // Country taps stop being expected once an option is chosen, ahead of the transition.
            Input.DropExpectation();

            switch (signal)
            {
                case "Attack":
                    NotifyTransitionRequested(GameSessionStateType.AttackPending);
                    break;
                case "Expand":
                    NotifyTransitionRequested(GameSessionStateType.ExpandPending);
                    break;
                case "Research":
                    NotifyTransitionRequested(GameSessionStateType.ResearchPending);
                    break;
                case "BuildCruise":
                    // Build, deconstruct and defend run in place. When no selected nation could
                    // act, the Try method also calls OnFailed, which clears the selection and
                    // requests Idle before this second Idle request.
                    TryBuilding(WeaponType.Cruise);
                    NotifyTransitionRequested(GameSessionStateType.Idle);
                    break;
                case "BuildIRBM":
                    TryBuilding(WeaponType.IRBM);
                    NotifyTransitionRequested(GameSessionStateType.Idle);
                    break;
                case "BuildICBM":
                    TryBuilding(WeaponType.ICBM);
                    NotifyTransitionRequested(GameSessionStateType.Idle);
                    break;
                case "Deconstruct":
                    TryDeconstruction();
                    NotifyTransitionRequested(GameSessionStateType.Idle);
                    break;
                case "Defend":
                    TryDefending();
                    NotifyTransitionRequested(GameSessionStateType.Idle);
                    break;
                default:
                    // An option string without a case throws, with the string passed as the
                    // parameter name.
                    throw new ArgumentOutOfRangeException(signal);
            }
        }

        protected override void OnFailed()
        {
            _sessionStorage.Value.SelectedNations.Clear();
            NotifyTransitionRequested(GameSessionStateType.Idle);
        }

        protected override void OnMultiselectChangedImpl(bool multiselectKeyPressed)
        {
            // Hides the menu while the multiselect key is held and shows it on release, without
            // waiting for re-entry.
            _radialMenu.SetVisibility(!multiselectKeyPressed);
        }

        /// <summary>
        /// Examples without multiselect: [A] tap B gives [B]; [A, B] tap B gives [B]; [A] tap A
        /// gives [] and Idle. Examples with multiselect: [A] tap B gives [A, B]; [A, B, C] tap C
        /// gives [A, B] and a re-entry; then tapping A gives [B, C] with no re-entry.
        /// </summary>
        protected override void ServeCountrySelection(IGameSession session, INation selectedNation)
        {
            // Clears first when multiselect is off, so the tapped nation replaces the whole
            // selection. It then re-runs Exit and Enter around the add, which resets the menu,
            // input expectations and time slow-down.
            void ReEnterState()
            {
                if (!CanMultiselect)
                {
                    session.SelectedNations.Clear();
                }

                Exit();
                session.SelectedNations.Add(selectedNation);
                Enter();
            }

            var index = session.SelectedNations.IndexOf(selectedNation);

            if (index >= 0)
            {
                if (!CanMultiselect && session.SelectedNations.Count > 1)
                {
                    ReEnterState();
                    return;
                }

                // Computed before removal; only removing the last entry triggers a re-entry when
                // others remain.
                var lastCountry = index == session.SelectedNations.Count - 1;
                session.SelectedNations.Remove(selectedNation);

                // The non-short-circuit & gives the same result as && here, since both operands
                // are plain bools.
                if (session.SelectedNations.Count > 0 & lastCountry)
                {
                    Exit();
                    Enter();
                    return;
                }

                if (session.SelectedNations.Count == 0)
                {
                    NotifyTransitionRequested(GameSessionStateType.Idle);
                    return;
                }
            }
            else
            {
                ReEnterState();
            }
        }

        /// <summary>
        /// Every selected nation whose BuildCommand is non-null and accepts this weapon type
        /// builds. For example, of two nations where only one can build, that one builds and no
        /// failure follows.
        /// </summary>
        private void TryBuilding(WeaponType weaponType)
        {
            var isBuildExecuted = false;

            for (var i = 0; i < _sessionStorage.Value.SelectedNations.Count; i++)
            {
                var buildCommand = _sessionStorage.Value.SelectedNations[i].BuildCommand;

                if (buildCommand?.CanExecute(weaponType) == true)
                {
                    isBuildExecuted = true;
                    buildCommand.Execute(weaponType);
                }
            }

            // Fails only when no nation built at all.
            if (!isBuildExecuted)
            {
                OnFailed();
            }
        }

        /// <summary>
        /// Same pattern as TryBuilding, using each nation's quick defend command.
        /// </summary>
        private void TryDefending()
        {
            var isQuickDefendExecuted = false;

            for (var i = 0; i < _sessionStorage.Value.SelectedNations.Count; i++)
            {
                var defendCommand = _sessionStorage.Value.SelectedNations[i].QuickDefendCommand;
                if (defendCommand?.CanExecute() == true)
                {
                    isQuickDefendExecuted = true;
                    defendCommand.Execute();
                }
            }

            if (!isQuickDefendExecuted)
            {
                OnFailed();
            }
        }

        private void TryDeconstruction()
        {
            var isDeconstructionExecuted = false;

            for (var i = 0; i < _sessionStorage.Value.SelectedNations.Count; i++)
            {
                var deconstructCommand = _sessionStorage.Value.SelectedNations[i].DeconstructCommand;
                if (deconstructCommand?.CanExecute() == true)
                {
                    // The Debuild tutorial step is triggered once per nation that deconstructs,
                    // before its command runs.
                    _tutorialTrigger.TriggerTutorialSequence(TutorialStepId.Debuild);
                    isDeconstructionExecuted = true;
                    deconstructCommand.Execute();
                }
            }

            if (!isDeconstructionExecuted)
            {
                OnFailed();
            }
        }
    }
}
