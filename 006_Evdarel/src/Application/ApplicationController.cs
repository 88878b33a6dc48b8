/*
 * Application-level controller built by the container. It takes the session from a model factory
 * and sets up the menu scene on late initialization. It also runs the switch from the main menu to
 * the game. StartGame hands a coroutine to the dispatcher, which hides all UI, fades out the menu
 * music and waits for the fade. Only then does it store the session description and switch scenes.
 */
using Ralvevik.BlindTime.Coroutines;
using Ralvevik.MVRP.Model;
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.Audio.Music;
using Evdarel.AsyncLoading;
using Evdarel.Game.Session;
using Evdarel.SceneSystem;
using Evdarel.Session;
using Evdarel.UiSystem.BaseTypes;
using Evdarel.Utilities;
using JetBrains.Annotations;
using System.Collections;
using UnityEngine;

namespace Evdarel.Application
{
    [UsedImplicitly]
    public class ApplicationController : IApplicationController, ILateInitializable
    {
        private const float MUSIC_FADE_TIME = 0.2f;
        
        private readonly ISession _session;
        private readonly IUiVisibilityManager _uiVisibility;
        private readonly IAppSceneManager _sceneManager;
        private readonly ICoroutineDispatcher _coroutineDispatcher;
        private readonly MainMenuMusicController _musicController;

        public ApplicationController(IModelFactory<ISession> sessionFactory, IUiVisibilityManager uiVisibility,
            IAppSceneManager sceneManager, ICoroutineDispatcher coroutineDispatcher, MainMenuMusicController musicController)
        {
            _session = sessionFactory.AssertNotNull().Create();
            _uiVisibility = uiVisibility.AssertNotNull();
            _sceneManager = sceneManager.AssertNotNull();
            _coroutineDispatcher = coroutineDispatcher.AssertNotNull();
            _musicController = musicController.AssertNotNull();
        }

        /// <summary>
        /// Called through ILateInitializable after the bootstrap async initializers finish; being
        /// async void, its caller does not wait for the menu scene to finish initializing.
        /// </summary>
        public async void Initialize()
        {
            FPSLimiter.LimitTo(60);
            
            await _sceneManager.InitializeMenu();
        }

        public void StartGame(IGameSessionConfig config)
        {
            _coroutineDispatcher.Run(FadeMusicStartGame(config), null);
        }

        private IEnumerator FadeMusicStartGame(IGameSessionConfig config)
        {
            _uiVisibility.HideAll();
            
            _musicController.FadeOutMenuMusic(MUSIC_FADE_TIME);
            // The wait uses the same constant as the fade, so the scene switch begins once the 0.2
            // s fade has run its full length.
            yield return new WaitForSeconds(MUSIC_FADE_TIME);

            // The description is stored before switching, so it is already on the shared session
            // when the game scene is requested.
            _session.GameSessionDescription = new GameSessionDescription(config);
            _sceneManager.SwitchMainMenuToGame();
        }
    }
}
