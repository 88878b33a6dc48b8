/*
 * Idle game-session state: on entry it waits for a tap on a country through the position input,
 * accepts no UI option and empties the session's selected-nations list. Exit drops both
 * expectations. A failed position input restarts the state by running Exit and then Enter.
 */
using System;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.MVRP.Storage;
using Evdarel.Game.Session;
using Evdarel.GlobeInput;
using Evdarel.Globe;
using Evdarel.Hotkeys;
using Evdarel.Nations;
using Evdarel.Session;
using JetBrains.Annotations;
using UnityEngine;

namespace Evdarel.Game.State
{
    [UsedImplicitly]
    public sealed class GameSessionIdleState : SelectNationState
    {
        //REFERENCES:
        private readonly ISingletonStorage<IGameSession> _sessionStorage;

        //CONSTRUCTOR:
        public GameSessionIdleState(IInput<PositionConstraintData, InputSignal> input, IInput<UIOptionConstraint, string> uiInput, IGlobeInfo globe, ISingletonStorage<IGameSession> gameSessionStorage, ISingletonStorage<ISession> sessionStorage, INationsController nationsController, IMultiselectReporter multiselect) : base(input, uiInput, globe, gameSessionStorage, sessionStorage, nationsController, multiselect)
        {
            _sessionStorage = gameSessionStorage.AssertNotNull();
        }

        //PROPERTIES:
        public override GameSessionStateType Type => GameSessionStateType.Idle;


        //METHODS:
        public override void Enter()
        {
            Input.ExpectInput(ExpectedPositionConstraint.Country, OnPassed, OnFailed);
            UIInput.ExpectInput(UIOptionConstraint.Nothing);
            // Clearing on each Enter means a return to idle, including the restart after a failed
            // input, starts with no nations selected.
            _sessionStorage.Value.SelectedNations.Clear();
        }

        public override void Exit()
        {
            UIInput.DropExpectation();
            Input.DropExpectation();
        }


        //CALLBACKS:
        protected override void OnFailed()
        {
            // Exit runs first so the old expectations are dropped before Enter registers new ones.
            Exit();
            Enter();
        }
    }
}
