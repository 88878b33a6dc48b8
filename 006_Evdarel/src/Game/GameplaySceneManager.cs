/*
 * Connects the pause, ending, true-ending and cross-promotion windows to scene transitions, and
 * reports each move to analytics. Initialize builds the commands once and shares them. Both the
 * pause and ending windows get the same restart command, and the ending and true-ending windows
 * both exit through ContinueOnGameEnd. Leaving through the pause window saves first. Leaving after
 * the game ends may run a cross-promo animation and go to the cross-promotion scene, whose
 * continue button then leads to the main menu.
 */
using Ralvevik.BlindTime.Coroutines;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.MVRP.Storage;
using Evdarel.Analytics;
using Evdarel.Analytics.API;
using Evdarel.CrossPromotion;
using Evdarel.Game.Ending;
using Evdarel.Game.Session;
using Evdarel.SceneSystem;
using Evdarel.Serialization;
using Evdarel.UiImplementation.Windows;
using Evdarel.UiSystem;
using JetBrains.Annotations;
using Zenject;

namespace Evdarel.Game
{
    [UsedImplicitly]
    public sealed class GameplaySceneManager : IInitializable
    {
        private readonly UiManager                               _uiManager;
        private readonly GamePauseWindow                         _gamePauseWindow;
        private readonly GameEndingWindow                        _gameEndingWindow;
        private readonly IAppSceneManager                        _sceneManager;
        private readonly SerializationRequest                    _serializationRequest;
        private readonly ISingletonStorage<IGameSession>         _gameSessionStorage;
        private readonly AnalyticsManager                        _analyticsManager;
        private readonly ICoroutineDispatcher                    _coroutineDispatcher;
        private readonly GameEndCrossPromoAnimation              _crossPromoAnimation;
        private readonly CrossPromotionWindow                    _crossPromotionWindow;
        private readonly IStellarPromo _stellarPromo;
        private readonly TrueEndingWindow                        _trueEndingWindow;

        public GameplaySceneManager(UiManager uiManager, GamePauseWindow gamePauseWindow,
            GameEndingWindow gameEndingWindow, TrueEndingWindow trueEndingWindow, IAppSceneManager sceneManager, SerializationRequest serializationRequest,
            ISingletonStorage<IGameSession> gameSessionStorage, AnalyticsManager analyticsManager,
            ICoroutineDispatcher coroutineDispatcher, GameEndCrossPromoAnimation crossPromoAnimation,
            CrossPromotionWindow crossPromotionWindow, IStellarPromo stellarPromo) 
        {
            _uiManager            = uiManager.AssertNotNull();
            _gameSessionStorage   = gameSessionStorage.AssertNotNull();
            _trueEndingWindow     = trueEndingWindow.AssertNotNull();
            _gamePauseWindow      = gamePauseWindow.AssertNotNull();
            _gameEndingWindow     = gameEndingWindow.AssertNotNull();
            _sceneManager         = sceneManager.AssertNotNull();
            _serializationRequest = serializationRequest.AssertNotNull();
            _analyticsManager     = analyticsManager.AssertNotNull();
            _coroutineDispatcher = coroutineDispatcher.AssertNotNull();
            _crossPromoAnimation = crossPromoAnimation.AssertNotNull();
            _crossPromotionWindow = crossPromotionWindow.AssertNotNull();
            _stellarPromo   = stellarPromo.AssertNotNull();
        }

        public void Initialize()
        {
            // This one instance is assigned to both the pause window and the ending window.
            var restartCommand = new ConfigurableCommand(
                RestartGame
            );
            _gamePauseWindow.ExitCommand    = new ConfigurableCommand(
                SaveAndGoToMainMenu
            );
            _gamePauseWindow.RestartCommand = restartCommand;

            // The ending window and the true-ending window share this command, so both exits
            // follow the same promo-or-menu choice.
            var continueOnGameEndCommand = new ConfigurableCommand(ContinueOnGameEnd);
            _gameEndingWindow.ExitCommand    = continueOnGameEndCommand;
            _gameEndingWindow.RestartCommand = restartCommand;

            var crossPromoConfirmCommand = new ConfigurableCommand(FromPromoToMainMenu);
            _crossPromotionWindow.ContinueCommand = crossPromoConfirmCommand;
            
            _trueEndingWindow.ExitCommand = continueOnGameEndCommand;

            // This GameStart analytics event fires when the scene manager initialises, using the
            // current session description.
            _analyticsManager.TriggerEventWithGameData(AnalyticsEventID.GameStart, _gameSessionStorage.Value.Description);
        }

        /// <summary>
        /// The save is cleared from the session description before the scene restarts.
        /// GameDataSetup takes the new-game path only when GameSave is null.
        /// </summary>
        private void RestartGame()
        {
            _gameSessionStorage.Value.Description.ClearGameSave();
            _sceneManager.RestartGame();
            _analyticsManager.TriggerEvent(AnalyticsEventID.Restart);
        }

        /// <summary>
        /// Closes the ending window even when the caller is the pause window's exit path. The scene
        /// switch comes before the MainMenu UI is shown.
        /// </summary>
        private void GoToMainMenu()
        {
            _gameEndingWindow.Close();
            _sceneManager.SwitchGameToMainMenu();
            _uiManager.ShowUi("MainMenu");
            _analyticsManager.TriggerEvent(AnalyticsEventID.GoToMainMenu);
        }
        
        /// <summary>
        /// The serialization request is notified before the scene switch, so saving is triggered
        /// while the gameplay scene is still loaded.
        /// </summary>
        private void SaveAndGoToMainMenu()
        {
            _serializationRequest.Notify();
            GoToMainMenu();
        }
        
        private void ContinueOnGameEnd()
        {
            // When the promo applies, the scene switch waits for the animation coroutine to
            // finish, through the dispatcher's completion callback. Otherwise it goes straight to
            // the main menu with no animation.
            if(_stellarPromo.ShouldShowStellarPromo())
                _coroutineDispatcher.Run(_crossPromoAnimation.PlayAnimation(), 
                    _ => GoToCrossPromo());
            else
                GoToMainMenu();
        }
        
        /// <summary>
        /// Shows the CrossPromotion UI after switching scenes, and reports this move with the
        /// GoToMainMenu analytics event ID.
        /// </summary>
        private void GoToCrossPromo()
        {
            _sceneManager.SwitchGameToCrossPromo();
            _uiManager.ShowUi("CrossPromotion");
            _analyticsManager.TriggerEvent(AnalyticsEventID.GoToMainMenu);
        }        
        
        /// <summary>
        /// The order is the reverse of GoToMainMenu here: the MainMenu UI is shown before the scene
        /// switch. No analytics event is sent.
        /// </summary>
        private void FromPromoToMainMenu()
        {
            _uiManager.ShowUi("MainMenu");
            _sceneManager.SwitchCrossPromoToMainMenu();
        }
    }
}
