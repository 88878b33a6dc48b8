/*
 * Plays menu tracks on a single AudioSource. PlayMusic hands the clip and delay to the base
 * class's delayed playback, and Stop halts that source directly.
 */
using Ralvevik.BlindUtilities.DebugUtilities;
using JetBrains.Annotations;
using UnityEngine;

namespace Evdarel.Audio.Music
{
    [UsedImplicitly]
    public sealed class MainMenuMusicPlayer : MusicPlayer
    {
        private readonly AudioSource _source;
        
        public MainMenuMusicPlayer(AudioSource source)
        {
            _source = source.AssertIsNotNull();
        }
        
        public void PlayMusic(AudioClip clip, float delay)
        {
            PlayMusicDelayed(_source, clip, delay);
        }

        public void Stop() => _source.Stop();
    }
}
