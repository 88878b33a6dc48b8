/*
 * Shows or hides the pause window as the pause model changes, and connects the controller's
 * commands to the game window, the pause window and the hotkeys. The injected constructor does
 * this wiring once. BindDataSourceImpl then subscribes to IsPaused: on pause it moves the session
 * to the Idle state and shows the pause window, and on unpause it hides the window.
 */
using System;
using UniRx;
using Evdarel.Game.Session;
using Evdarel.Hotkeys;
using Evdarel.UiImplementation.Windows;
using Evdarel.UiSystem.BaseTypes;
using Ralvevik.MVRP.Presenter;
using JetBrains.Annotations;
using Zenject;
using static Ralvevik.BlindUtilities.DebugUtilities.BlindAssertions;
using static UniRx.ObservableExtensions;

using static Evdarel.Game.State.GameSessionStateType;

namespace Evdarel.Game.Pause
{
    [UsedImplicitly]
    public class GameplayPauseReactivePresenter : ReactivePresenter<GameplayPauseModel>
    {
        private readonly IUiVisibilityManager _uiVisibilityManager;
        private readonly GamePauseWindow _pauseWindow;
        private readonly IGameSessionController _sessionController;

        [Inject]
        public GameplayPauseReactivePresenter(GameplayPauseModel model, 
            GameplayPauseController controller,
            GamePauseWindow pauseWindow, 
            GameWindow gameWindow, 
            IUiVisibilityManager uiVisibilityManager,
            IGameSessionController sessionController,
            HotkeyMonitor hotkeyMonitor) : this(model)
        {
            AssertNotNull(gameWindow);
            AssertNotNull(controller);
            
            _pauseWindow = AssertNotNull(pauseWindow);
            _uiVisibilityManager = AssertNotNull(uiVisibilityManager);
            _sessionController = AssertNotNull(sessionController);

            gameWindow.PauseGameCommand = controller.PauseGameplayCommand;
            pauseWindow.UnpauseGameCommand = controller.UnpauseGameplayCommand;
            
            // The same Pause hotkey action pauses in the Game group and unpauses in the Pause
            // group, so one key acts as a toggle depending on which group is active.
            hotkeyMonitor.RegisterCommand(HotkeyAction.Pause, HotkeyGroup.Game, controller.PauseGameplayCommand);
            hotkeyMonitor.RegisterCommand(HotkeyAction.Pause, HotkeyGroup.Pause, controller.UnpauseGameplayCommand);
        }

        /// <summary>
        /// Constructor that only calls the base; it sets no window or session fields.
        /// </summary>
        public GameplayPauseReactivePresenter(GameplayPauseModel model) : base(model) { }

        protected override void BindDataSourceImpl(GameplayPauseModel model)
        {
            // The subscription is added to Subscriptions, so it ends when the presenter's
            // subscriptions are released.
            model.GetProperty<bool>(nameof(model.IsPaused)).Subscribe(isPaused =>
            {
                if (isPaused)
                {
                    // The session switches state before the pause window is shown.
                    _sessionController.TransitionToState(Idle);
                    _uiVisibilityManager.ShowUi(_pauseWindow.Id);
                }
                else _uiVisibilityManager.HideUi(_pauseWindow.Id);
            }).AddTo(Subscriptions);
        }
    }
}
