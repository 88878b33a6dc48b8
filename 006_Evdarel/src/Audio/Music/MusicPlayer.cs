/*
 * Base for music players, with helpers that put a clip on an AudioSource and start it either at
 * once or after a delay in seconds.
 */
using UnityEngine;
using Evdarel.Utilities.Logging;

namespace Evdarel.Audio.Music
{
    public abstract class MusicPlayer
    {
        protected void PlayMusic(AudioSource source, AudioClip clip)
        {
            // A null clip only logs a warning and leaves the source's current clip and playback
            // unchanged.
            if (clip == null)
            {
                BlindLog.Warning($"Tried to play a null clip on {source}");
                return;
            }

            source.clip = clip;
            source.Play();
        }

        protected void PlayMusicDelayed(AudioSource source, AudioClip clip, float delay)
        {
            if (clip == null)
            {
                BlindLog.Warning($"Tried to play a null clip on {source}");
                return;
            }

            source.clip = clip;
            source.PlayDelayed(delay);
        }
    }
}
