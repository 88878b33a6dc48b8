/*
 * Base for game session states that select the player's nations on the globe. A tapped object is
 * mapped through the globe index and the nations controller to a nation, checked, and passed to
 * ServeCountrySelection, which derived states can override. CanMultiselect tracks the multiselect
 * key from construction until Dispose unsubscribes. Derived states supply Enter, Exit, OnFailed
 * and the state type, and request transitions through NotifyTransitionRequested.
 */
using System;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.MVRP.Storage;
using Evdarel.Bots;
using Evdarel.Game.Session;
using Evdarel.Globe;
using Evdarel.GlobeInput;
using Evdarel.Hotkeys;
using Evdarel.Nations;
using Evdarel.Session;
using Zenject;

namespace Evdarel.Game.State
{
    public abstract class SelectNationState : IGameSessionState, IDisposable
    {
        protected readonly IInput<PositionConstraintData, InputSignal> Input;
        protected readonly IInput<UIOptionConstraint, string> UIInput;
        private readonly IMultiselectReporter _multiselect;
        private readonly IGlobeInfo _globe;
        private readonly ISingletonStorage<IGameSession> _gameSessionStorage;
        private readonly ISingletonStorage<ISession> _sessionStorage;
        private readonly INationsController _nationsController;

        /// <summary>
        /// Set by Zenject field injection after the constructor runs; the constructor does not use
        /// it.
        /// </summary>
        [Inject]
        private IBotOverrides _botOverrides;

        public event Action<GameSessionStateType> TransitionRequested;
        public abstract GameSessionStateType Type { get; }

        /// <summary>
        /// Mirrors the last reported multiselect key state and is false until the first report.
        /// </summary>
        protected bool CanMultiselect { get; private set; }

        protected SelectNationState(IInput<PositionConstraintData, InputSignal> input,
                                    IInput<UIOptionConstraint, string> uiInput,
                                    IGlobeInfo globe,
                                    ISingletonStorage<IGameSession> gameSessionStorage,
                                    ISingletonStorage<ISession> sessionStorage,
                                    INationsController nationsController,
                                    IMultiselectReporter multiselect)
        {
            _globe = globe.AssertNotNull();
            _gameSessionStorage = gameSessionStorage.AssertNotNull();
            _sessionStorage = sessionStorage.AssertNotNull();
            _nationsController = nationsController.AssertNotNull();
            _multiselect = multiselect.AssertNotNull();
            // Subscribed here and removed in Dispose, so CanMultiselect stays current even while
            // the state is not active.
            _multiselect.MultiselectChanged += OnMultiselectChanged;

            Input = input.AssertNotNull();
            UIInput = uiInput.AssertNotNull();
        }

        private void OnMultiselectChanged(bool multiselectKeyPressed)
        {
            CanMultiselect = multiselectKeyPressed;
            OnMultiselectChangedImpl(multiselectKeyPressed);
        }

        protected void OnPassed(InputSignal signal)
        {
            var index = _globe.IndexOf(signal.Object);
            var nation = _nationsController.GetNationByCountryId(index);
            var session = _gameSessionStorage.Value;

            // Because && binds tighter than ||, a nation fails when it is missing, when it has an
            // activity, or when another superpower owns it and no bot override is on. The override
            // does not bypass the activity check.
            if (nation == null
                || (nation.Owner != _sessionStorage.Value.GameSessionDescription.SelectedSuperpower 
                    && !_botOverrides.Override 
                    || nation.Activity != null))
            {
                OnFailed();
                return;
            }

            ServeCountrySelection(session, nation);
        }

        protected virtual void ServeCountrySelection(IGameSession session, INation selectedNation)
        {
            // Without multiselect the tapped nation replaces any selection; with it, the nation is
            // appended.
            if (!CanMultiselect && session.SelectedNations.Count > 0)
            {
                session.SelectedNations.Clear();
            }

            session.SelectedNations.Add(selectedNation);
            NotifyTransitionRequested(GameSessionStateType.UIOpen);
        }

        protected abstract void OnFailed();

        protected virtual void OnMultiselectChangedImpl(bool multiselectKeyPressed) {}

        public abstract void Enter();

        public abstract void Exit();

        protected void NotifyTransitionRequested(GameSessionStateType type)
        {
            // Does nothing when no handler has subscribed.
            TransitionRequested?.Invoke(type);
        }

        public void Dispose()
        {
            _multiselect.MultiselectChanged -= OnMultiselectChanged;
        }
    }
}
