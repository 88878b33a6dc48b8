/*
 * Moves the app between main menu, game and cross-promo scenes, all loaded additively. The menu
 * stays loaded for the session: entering the game loads the game scene and deactivates the menu's
 * roots, and returning reactivates them and unloads the game. _currentScene holds the target of
 * the last switch, so repeated requests for that scene return early. Each switch then sets the
 * frame cap and queues receiver events on the main thread, unloaded scene first.
 */
using System;
using System.Threading.Tasks;
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.Utilities;
using JetBrains.Annotations;
using UniRx;
using UnityEngine.SceneManagement;
using Scenes = Evdarel.Game.Scenes;

namespace Evdarel.SceneSystem
{
    [UsedImplicitly]
    public sealed class AppSceneManager : IAppSceneManager
    {
        #region Fields

        private readonly ISceneLoader _sceneLoader;
        private readonly ISceneEventsReceiver _sceneEventsReceiver;
        private readonly RuntimeMainThreadDispatcher _mainThreadDispatcher;

        /// <summary>
        /// Null until InitializeMenu runs, so that call must come before any switch that enables or
        /// disables the menu.
        /// </summary>
        private SceneRoot _mainMenuRoot;
        private string _currentScene;

        #endregion

        #region Constructor

        public AppSceneManager(
            ISceneLoader sceneLoader,
            ISceneEventsReceiver sceneEventsReceiver,
            RuntimeMainThreadDispatcher mainThreadDispatcher)
        {
            _sceneLoader = BlindAssertions.AssertNotNull(sceneLoader);
            _sceneEventsReceiver = BlindAssertions.AssertNotNull(sceneEventsReceiver);
            _mainThreadDispatcher = BlindAssertions.AssertNotNull(mainThreadDispatcher);
        }

        #endregion

        #region Scene Management

        public async Task InitializeMenu()
        {
            // Set before the awaits, so a switch requested while the menu is still loading already
            // sees MainMenu as current.
            _currentScene = Scenes.MainMenu;
            await _sceneLoader.LoadScene(Scenes.MainMenu);
            await _sceneLoader.LoadScene(Scenes.Environment);
            // Built only after the menu load is awaited, since GetSceneByName searches only loaded
            // scenes.
            _mainMenuRoot = new SceneRoot(SceneManager.GetSceneByName(Scenes.MainMenu));
            var splashScene = SceneManager.GetSceneByName(Scenes.SplashScene);
            if (splashScene.isLoaded)
            {
                // Not awaited, so the menu-loaded event may be sent before the splash scene is
                // gone.
                SceneManager.UnloadSceneAsync(splashScene);
            }
            _mainThreadDispatcher.RunOnMainThread(()=>_sceneEventsReceiver.OnSceneLoaded(Scenes.MainMenu));
        }

        public async Task SwitchGameToMainMenu()
        {
            if (_currentScene == Scenes.MainMenu)
            {
                return;
            }
            _mainMenuRoot.Enable();
            await _sceneLoader.UnloadScene(Scenes.GameScene);
            // Receivers of the game scene's unload are told once, inside the dispatched callback
            // below.
            _currentScene = Scenes.MainMenu;
            // The menu and cross promo run capped at 60 frames per second, while the game is
            // capped to the display refresh rate.
            FPSLimiter.LimitTo(60);
            _mainThreadDispatcher.RunOnMainThread(() =>
            {
                _sceneEventsReceiver.OnSceneUnloaded(Scenes.GameScene);
                _sceneEventsReceiver.OnSceneLoaded(Scenes.MainMenu);
            });
        }

        public async Task SwitchGameToCrossPromo()
        {
            if (_currentScene == Scenes.CrossPromo)
            {
                return;
            }
            // The menu roots stay disabled here; SwitchCrossPromoToMainMenu re-enables them on the
            // way back.
            await _sceneLoader.UnloadScene(Scenes.GameScene);
            await _sceneLoader.LoadScene(Scenes.CrossPromo);
            _currentScene = Scenes.CrossPromo;
            FPSLimiter.LimitTo(60);
            _mainThreadDispatcher.RunOnMainThread(() =>
            {
                _sceneEventsReceiver.OnSceneUnloaded(Scenes.GameScene);
                _sceneEventsReceiver.OnSceneLoaded(Scenes.CrossPromo);
            });
        }

        public async Task SwitchMainMenuToGame()
        {
            if (_currentScene == Scenes.GameScene)
            {
                return;
            }
            await _sceneLoader.LoadScene(Scenes.GameScene);
            // Disabled only after the game scene has loaded, so the menu stays visible while the
            // game loads.
            _mainMenuRoot.Disable();
            _currentScene = Scenes.GameScene;
            FPSLimiter.LimitToRefreshRate();
            _mainThreadDispatcher.RunOnMainThread(() =>
            {
                _sceneEventsReceiver.OnSceneUnloaded(Scenes.MainMenu);
                _sceneEventsReceiver.OnSceneLoaded(Scenes.GameScene);
            });
        }

        public async Task SwitchCrossPromoToMainMenu()
        {
            if (_currentScene == Scenes.MainMenu)
            {
                return;
            }
            _mainMenuRoot.Enable();
            await _sceneLoader.UnloadScene(Scenes.CrossPromo);
            _currentScene = Scenes.MainMenu;
            FPSLimiter.LimitTo(60);
            _mainThreadDispatcher.RunOnMainThread(() =>
            {
                _sceneEventsReceiver.OnSceneUnloaded(Scenes.CrossPromo);
                _sceneEventsReceiver.OnSceneLoaded(Scenes.MainMenu);
            });
        }

        public async Task RestartGame()
        {
            if (_currentScene != Scenes.GameScene)
            {
                return;
            }
            // Restarts by unloading and reloading the game through the menu, so receivers are sent
            // GameScene unloaded, MainMenu loaded, MainMenu unloaded, then GameScene loaded.
            await SwitchGameToMainMenu();
            await SwitchMainMenuToGame();
        }

        #endregion
    }
}
