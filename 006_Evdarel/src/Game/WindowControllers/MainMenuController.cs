/*
 * Wires the main menu window's commands. Start moves the window to the superpower selection
 * window. Continue, used directly or after an ad finishes, starts the game from the stored session
 * config, filled in with the current camera position and the saved game data. Continue is enabled
 * only while the persistent save holds game data. Beyond its injected collaborators the controller
 * keeps no state.
 */
using Evdarel.Ads;
using Evdarel.Analytics.API;
using Evdarel.Application;
using Evdarel.MelbeLor;
using Evdarel.MelbeLor.MenuCamera;
using Evdarel.Data.PersistentData;
using Evdarel.Game.Session;
using Evdarel.UiImplementation.Windows.MainMenu;
using JetBrains.Annotations;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.MVRP.Storage;

namespace Evdarel.Game.WindowControllers
{
    [UsedImplicitly]public sealed class MainMenuController
    {
        private readonly ISingletonStorage<IGameSessionConfig> _configStorage;
        private readonly CameraData _cameraData;
        private readonly IPersistentDataAccess<PersistentGameSave> _persistenceLayer;
        private readonly IApplicationController _applicationController;
        private readonly MainMenuWindow _mainMenuWindow;

        public MainMenuController(MainMenuWindow mainMenuWindow, ISingletonStorage<IGameSessionConfig> configStorage, CameraData cameraData, IPersistentDataAccess<PersistentGameSave> persistenceLayer, IAdsCommandFactory adsCommandFactory, IApplicationController applicationController, ICameraController cameraController)
        {
            _configStorage = BlindAssertions.AssertNotNull(configStorage);
            _cameraData = BlindAssertions.AssertNotNull(cameraData);
            _persistenceLayer = BlindAssertions.AssertNotNull(persistenceLayer);
            _applicationController = BlindAssertions.AssertNotNull(applicationController);
            _mainMenuWindow = mainMenuWindow;

            // The ad's finish callback ignores its argument and calls ContinueGame, so a finished
            // ad leads down the same path as the Continue button.
            _mainMenuWindow.WatchAdsCommand = adsCommandFactory.Create(AnalyticsEventID.PlayerWatchesAdsWonWithMainMenuContinue, new AdsCallbacks { AdsFinish = _ => ContinueGame() });
            _mainMenuWindow.StartGameCommand = new ConfigurableCommand(GoToSuperpowerSelection);
            // HasSave is the can-execute check, so the Continue button follows whether a save with
            // data exists.
            _mainMenuWindow.ContinueGameCommand = new ConfigurableCommand(ContinueGame, HasSave);
            _mainMenuWindow.CameraController = cameraController;
        }

        private void ContinueGame()
        {
            var config = _configStorage.Value;
            // The camera position is captured at the moment of continuing, so the game starts from
            // wherever the menu camera currently is.
            config.CameraPosition = _cameraData.CameraTransform.position;
            config.GameSave = _persistenceLayer.Read().Base64GameData;
            _applicationController.StartGame(config);

            // The config is disposed right after StartGame returns, so StartGame has to take what
            // it needs from the config during the call.
            config.Dispose();
        }

        private void GoToSuperpowerSelection()
        {
            _mainMenuWindow.GoToWindow("SuperpowerSelectionWindow");
        }

        /// <summary>
        /// Reads the save each time the check runs, and a save whose Base64GameData is null counts
        /// as having no save.
        /// </summary>
        private bool HasSave() => _persistenceLayer.Read().Base64GameData != null;
    }
}
