/*
 * Drives menu-side music mostly through mixer snapshots, listening for loads of the MainMenu and
 * GameScene scenes. Entering the menu blends to the MainMenu snapshot and queues the main track,
 * while entering gameplay only blends to the Gameplay snapshot. When gameplay ends, the Ending
 * snapshot and track start together and a looping static effect is spawned, held until the next
 * menu entry disposes it. Dispose removes both scene subscriptions.
 */
using System;
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.Audio.SFX;
using Evdarel.SceneSystem;
using UnityEngine.Audio;

namespace Evdarel.Audio.Music
{
    public sealed class MainMenuMusicController : AudioControllerBase, ISceneEventsReceiver, IDisposable
    {
        private readonly ISceneLoadingFacade _sceneLoadingFacade;
        private readonly AudioSettings.MainMenu _musicSettings;
        private readonly MainMenuMusicPlayer _musicPlayer;
        private readonly MusicRepository.MainMenu _musicRepository;
        private readonly ISFXFactory _sfxFactory;
        private readonly AudioMixerSnapshot _mainMenuSnapshot;
        private readonly AudioMixerSnapshot _gameplaySnapshot;
        private readonly AudioMixerSnapshot _endingSnapshot;
        private readonly AudioMixerSnapshot _silenceSnapshot;
        /// <summary>
        /// Handle of the looping static effect from OnGameplayFinished, and the only field that
        /// changes after construction.
        /// </summary>
        private ISFX _staticSfx;

        public MainMenuMusicController(AudioMixer mixer,
                                       ISceneLoadingFacade sceneLoadingFacade,
                                       MainMenuMusicPlayer musicPlayer,
                                       MusicRepository.MainMenu musicRepository, 
                                       AudioSettings.MainMenu musicSettings,
                                       ISFXFactory sfxFactory) : base(mixer)
        {
            _sceneLoadingFacade = sceneLoadingFacade.AssertIsNotNull();
            _musicSettings = musicSettings.AssertIsNotNull();
            _musicPlayer = musicPlayer.AssertIsNotNull();
            _musicRepository = musicRepository.AssertIsNotNull();
            _sfxFactory = sfxFactory.AssertIsNotNull();
            
            // These names must match snapshots in the mixer given to the base constructor.
            _mainMenuSnapshot = Mixer.FindSnapshot("MainMenu");
            _gameplaySnapshot = Mixer.FindSnapshot("Gameplay");
            _endingSnapshot = Mixer.FindSnapshot("Ending");
            _silenceSnapshot = Mixer.FindSnapshot("Silence");

            _sceneLoadingFacade.SubscribeToSceneEvents("MainMenu", this);
            _sceneLoadingFacade.SubscribeToSceneEvents("GameScene", this);
        }

        public void OnSceneLoaded(string name)
        {
            // Any other scene name falls through and does nothing.
            switch (name)
            {
                case "MainMenu":
                    OnEnterMainMenu();
                    break;
                case "GameScene":
                    OnEnterGameplay();
                    break;
            }
        }
        
        public void OnSceneUnloaded(string name) { }

        public void OnGameplayFinished()
        {
            // The same value serves as the snapshot blend time and as the track's start delay.
            float time = _musicSettings.EndingTrackDelay;
            _endingSnapshot.TransitionTo(time);
            _musicPlayer.PlayMusic(_musicRepository.Ending, time);

            // Requested with loop set to true, so it keeps playing until OnEnterMainMenu disposes
            // it.
            _staticSfx = _sfxFactory.GetSFX(_musicRepository.Static, true);
            _staticSfx.Play();
        }

        public void Dispose()
        {
            _sceneLoadingFacade.UnsubscribeFromSceneEvents("MainMenu", this);
            _sceneLoadingFacade.UnsubscribeFromSceneEvents("GameScene", this);
        }

        private void OnEnterMainMenu()
        {
            float time = _musicSettings.MainTrackDelay;
            _mainMenuSnapshot.TransitionTo(time);
            _musicPlayer.PlayMusic(_musicRepository.Main, time);
            
            // Null until the first ending; it is cleared after disposing, so a second menu
            // entry does not dispose the same handle again.
            _staticSfx?.Dispose();
            _staticSfx = null;
        }

        private void OnEnterGameplay()
        {
            _gameplaySnapshot.TransitionTo(_musicSettings.GameplayTransitionTime);
        }
        
        /// <summary>
        /// Blends to the Silence snapshot over the given seconds; the track itself is not stopped
        /// here.
        /// </summary>
        public void FadeOutMenuMusic(float time) => _silenceSnapshot.TransitionTo(time);
    }
}
