using UnityEngine;
using UnityEngine.Audio;

namespace Evdarel.Audio
{
    /// <summary>
    /// Converts between a 0..1 volume and an exposed mixer parameter in decibels.
    /// </summary>
    public static class AudioUtilities
    {
        private const float MIN_DECIBELS = -80f;

        /// <summary>
        /// A parameter the mixer does not hold yet reads as full volume (0 dB).
        /// </summary>
        public static float GetNormalizedVolume(AudioMixer mixer, string parameter)
        {
            if (!mixer.GetFloat(parameter, out float decibels))
                return 1f;
            return decibels <= MIN_DECIBELS ? 0f : Mathf.Pow(10f, decibels / 20f);
        }

        public static void SetNormalizedVolume(AudioMixer mixer, string parameter, float volume)
        {
            volume = Mathf.Clamp01(volume);
            mixer.SetFloat(parameter, volume > 0.0001f ? 20f * Mathf.Log10(volume) : MIN_DECIBELS);
        }
    }
}
