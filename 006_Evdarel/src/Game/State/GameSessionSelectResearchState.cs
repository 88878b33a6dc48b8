/*
 * Research-selection state. On entry it blocks globe taps, waits for a research name from the UI,
 * opens the Research window, watches the session's selected-nations collection, starts the first
 * research tutorial step and slows game time. A chosen research name leads to Idle, a UI failure
 * leads to UIOpen, and the selection dropping to zero nations leads to Idle, each reported through
 * TransitionRequested. Exit undoes the entry work: it drops both input expectations, closes the
 * Tutorial and Research windows, disposes the subscription and resets the time speed.
 */
using System;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.MVRP.Storage;
using Evdarel.Game.Session;
using Evdarel.GlobeInput;
using Evdarel.Tutorial;
using Evdarel.UiSystem;
using JetBrains.Annotations;
using UniRx;

namespace Evdarel.Game.State
{
    [UsedImplicitly]
    public sealed class GameSessionSelectResearchState : IGameSessionState
    {
        //REFERENCES:
        private readonly UiManager _uiManager;
        private readonly IInput<PositionConstraintData, InputSignal> _input;
        private readonly IInput<UIOptionConstraint, string> _uiInput;
        private readonly ISingletonStorage<IGameSession> _sessionStorage;
        private readonly ITutorialTrigger _trigger;
        private readonly ITimeManipulationService _timeManipulation;
        private IDisposable _selectedNationsSubscription;

        //CONSTRUCTOR:
        public GameSessionSelectResearchState(IInput<PositionConstraintData, InputSignal> input, IInput<UIOptionConstraint, string> uiInput, ISingletonStorage<IGameSession> sessionStorage, UiManager uiManager, ITimeManipulationService timeManipulation, ITutorialTrigger trigger)
        {
            _uiManager = uiManager.AssertNotNull();
            _input = input.AssertNotNull();
            _uiInput = uiInput.AssertNotNull();
            _sessionStorage = sessionStorage;
            _trigger = trigger.AssertNotNull();
            _timeManipulation = timeManipulation.AssertNotNull();
        }


        //PROPERTIES:
        public GameSessionStateType Type => GameSessionStateType.ResearchPending;

        //EVENTS:
        public event Action<GameSessionStateType> TransitionRequested;


        //METHODS:
        public void Enter()
        {
            _input.ExpectInput(ExpectedPositionConstraint.Nowhere);
            _uiInput.ExpectInput(UIOptionConstraint.ResearchName, OnPassed, OnFailed);
            _uiManager.OpenWindow("Research");
            // Enter must run before Exit, since the field stays null until this line assigns it
            // and Exit disposes it.
            _selectedNationsSubscription = _sessionStorage.Value.GetCollection<Nations.INation>("SelectedNations").ObserveCountChanged().Subscribe(OnSelectedNationsCountChanged);
            _trigger.TriggerTutorialSequence(TutorialStepId.Research1);
            _timeManipulation.SlowDown();
        }

        private void OnFailed()
        {
            TransitionRequested?.Invoke(GameSessionStateType.UIOpen);
        }

        private void OnPassed(string researchName)
        {
            TransitionRequested?.Invoke(GameSessionStateType.Idle);
        }

        /// <summary>
        /// Only a drop to zero matters; for example, going from 2 selected nations to 1 keeps this
        /// state open.
        /// </summary>
        private void OnSelectedNationsCountChanged(int count)
        {
            if (count == 0)
            {
                TransitionRequested?.Invoke(GameSessionStateType.Idle);
            }
        }

        public void Exit()
        {
            _input.DropExpectation();
            _uiInput.DropExpectation();
            _uiManager.CloseWindow("Tutorial");
            _uiManager.CloseWindow("Research");
            _selectedNationsSubscription.Dispose();
            // Reset undoes the SlowDown applied in Enter.
            _timeManipulation.Reset();
        }
    }
}
