/*
 * Plays letter sounds through one shared AudioSource, so the long and short clips cannot sound
 * together. The long clip always takes the source and restarts it after the delay. A short clip is
 * dropped while the source reports it is playing, so short sounds do not cut off the long clip or
 * each other.
 */
using System;
using Ralvevik.BlindUtilities.DebugUtilities;
using UnityEngine;

namespace Evdarel.Audio.SFX
{
    public class LettersSFXPlayer
    {
        private readonly AudioSource _audioSource;
        private readonly AudioClip _longClip;
        private readonly AudioClip _shortClip;

        private bool IsPlayingLongClip => _audioSource.isPlaying &&
                                          _audioSource.clip == _longClip;

        public LettersSFXPlayer(Settings settings)
        {
            settings.AssertIsNotNull();
            _audioSource = settings.AudioSource.AssertIsNotNull();
            _longClip = settings.LongClip.AssertIsNotNull();
            _shortClip = settings.ShortClip.AssertIsNotNull();
        }

        public void PlayLongClip(float delay)
        {
            _audioSource.clip = _longClip;
            _audioSource.PlayDelayed(delay);
        }

        public void PlayShortClip(float delay)
        {
            if (_audioSource.isPlaying)
                return;

            _audioSource.clip = _shortClip;
            _audioSource.PlayDelayed(delay);
        }

        /// <summary>
        /// Inspector data; the constructor asserts that all three references are set.
        /// </summary>
        [Serializable]
        public class Settings
        {
            [SerializeField]
            private AudioSource _audioSource;

            [SerializeField]
            private AudioClip _longClip;

            [SerializeField]
            private AudioClip _shortClip;

            public AudioSource AudioSource => _audioSource;
            public AudioClip LongClip => _longClip;
            public AudioClip ShortClip => _shortClip;
        }
    }
}
