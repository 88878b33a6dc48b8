/*
 * Plays gameplay music over three AudioSources: the main track, a bridge source for stingers and
 * countdown clips, and a pause source for the clock tick. Calm and drama transitions layer a
 * bridge clip over the main source while one fade coroutine dips and restores the main volume.
 * Pause ticking blends between the mixer's Normal and Pause snapshots.
 */
using System;
using System.Collections;
using Ralvevik.BlindTime.Coroutines;
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.Audio.SFX;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.Audio;

namespace Evdarel.Audio.Music
{
    [UsedImplicitly]
    public sealed class GameplayMusicPlayer : MusicPlayer
    {
        private const float FADE_TIME = 1f;
        private const float PAUSE_TRANSITION_TIME = .5f;
        
        private readonly ICoroutineDispatcher _coroutineDispatcher;
        private readonly MusicRepository.Gameplay _repository;
        private readonly AudioSettings.Gameplay _settings;
        private readonly AudioSource _musicSource;
        private readonly AudioSource _bridgeSource;
        private readonly AudioSource _pauseSource;
        private readonly AudioMixerSnapshot _pauseSnapshot;
        private readonly AudioMixerSnapshot _normalSnapshot;
        /// <summary>
        /// Id of the fade coroutine last started. It is stopped before each new transition so an
        /// older fade does not keep writing volume over a newer one.
        /// </summary>
        private long _coroutineId;

        public GameplayMusicPlayer(AudioSource musicSource,
                                   AudioSource bridgeSource, 
                                   AudioSource pauseSource,
                                   AudioMixer gameplayMixer,
                                   MusicRepository.Gameplay repository,
                                   AudioSettings.Gameplay settings,
                                   ICoroutineDispatcher coroutineDispatcher)
        {
            _repository = repository.AssertIsNotNull();
            _settings = settings.AssertIsNotNull();
            _pauseSource = pauseSource.AssertIsNotNull();
            _musicSource = musicSource.AssertIsNotNull();
            _bridgeSource = bridgeSource.AssertIsNotNull();
            _coroutineDispatcher = coroutineDispatcher.AssertIsNotNull();
            gameplayMixer.AssertIsNotNull();

            _normalSnapshot = gameplayMixer.FindSnapshot("Normal");
            _pauseSnapshot = gameplayMixer.FindSnapshot("Pause");
        }

        public void PlayNormalMusic()
        {
            PlayMusic(_musicSource, _repository.Normal);
        }

        public void PlayDramaMusic(float timestamp)
        {
            PlayMusic(_musicSource, _repository.Drama);
            // Set after PlayMusic so the drama track resumes from the given position in seconds
            // instead of its start.
            _musicSource.time = timestamp;
        }
        
        public void PlayCountdownTick() => PlayMusic(_bridgeSource, _repository.Countdown);
        
        public void FinishCountdown()
        {
            PlayMusic(_bridgeSource, _repository.CountdownFinish);
            _coroutineDispatcher.Stop(_coroutineId);
            // With FADE_TIME 1, the music fades out over 1 s, switches to the normal track while
            // silent, waits 1 s, then fades back in over 1 s.
            _coroutineId = _coroutineDispatcher.Run(
                FadeInOut(_musicSource, FADE_TIME, FADE_TIME, PlayNormalMusic));
        }

        public void TransitionToDrama()
        {
            PlayMusic(_bridgeSource, _repository.DramaBridge);
            _coroutineDispatcher.Stop(_coroutineId);
            // A stopped fade can leave volume anywhere between 0 and 1, so it is restored before
            // the drama track is queued behind the bridge.
            _musicSource.volume = 1f;
            PlayMusicDelayed(_musicSource, _repository.Drama, _settings.DramaBridgeDuration);
        }

        public void TransitionToNormal()
        {
            _coroutineDispatcher.Stop(_coroutineId);
            // Example with CalmBridgeDuration 3: the volume fades out over 1 s, then the normal
            // track is queued with delay 3 − 1 = 2. The volume stays at 0 for 3 s and then fades
            // in over 1 s, while NormalBridge plays on the bridge source.
            _coroutineId = _coroutineDispatcher.Run(
                FadeInOut(_musicSource, 
                          FADE_TIME, 
                          _settings.CalmBridgeDuration,
                          () => PlayMusicDelayed(_musicSource,
                                          _repository.Normal, 
                                          _settings.CalmBridgeDuration - FADE_TIME)));
          
            PlayMusic(_bridgeSource, _repository.NormalBridge);
        }
        
        public void StartTicking()
        {
            _pauseSnapshot.TransitionTo(PAUSE_TRANSITION_TIME);
            _pauseSource.Play();
        }

        public void StopTicking()
        {
            _normalSnapshot.TransitionTo(PAUSE_TRANSITION_TIME);
            _pauseSource.Pause();
        }

        /// <summary>
        /// Volume follows time / fadeTime; with fadeTime 1 it falls from 1 toward 0 as frames pass.
        /// The callback runs once volume is forced to 0, and after fadeInDelay the volume ramps
        /// back up from 0.
        /// </summary>
        private static IEnumerator FadeInOut(AudioSource source, 
                                             float fadeTime,
                                             float fadeInDelay,
                                             Action fadeOutCallback = null)
        {
            float time = fadeTime;
            float fadeTimeInv = 1f / fadeTime;
            while (time > 0)
            {
                source.volume = time * fadeTimeInv;
                yield return null;
                time -= Time.deltaTime;
            }

            source.volume = 0;
            time = 0;
            fadeOutCallback?.Invoke();
            yield return new WaitForSeconds(fadeInDelay);
            while (time < fadeTime)
            {
                source.volume = time * fadeTimeInv;
                yield return null;
                time += Time.deltaTime;
            }
        }
    }
}
