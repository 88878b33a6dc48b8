/*
 * Pauses the gameplay soundscape while clock windows are open. The constructor hooks every given
 * window so that finishing its enter transition starts the player's ticking and finishing its exit
 * transition stops it. Dispose removes exactly those handlers; until it runs, the windows keep
 * delegates that reference this object.
 */
using System;
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.UiSystem.BaseTypes;
using Evdarel.UiSystem.Window;
using JetBrains.Annotations;

namespace Evdarel.Audio.Music
{
    [UsedImplicitly]
    public sealed class ClockSoundController : IDisposable
    {
        private readonly WindowController[] _windowsWithClock;
        private readonly GameplayMusicPlayer _musicPlayer;
        
        public ClockSoundController(GameplayMusicPlayer musicPlayer, WindowController[] windowsWithClock)
        {
            _musicPlayer = musicPlayer.AssertIsNotNull();
            _windowsWithClock = windowsWithClock.AssertIsNotNull();

            for (int i = 0; i < _windowsWithClock.Length; i++)
            {
                _windowsWithClock[i].NotifyEnterTransitionFinished += StartTicking;
                _windowsWithClock[i].NotifyExitTransitionFinished += StopTicking;
            }
        }
        
        public void Dispose()
        {
            for (int i = 0; i < _windowsWithClock.Length; i++)
            {
                _windowsWithClock[i].NotifyEnterTransitionFinished -= StartTicking;
                _windowsWithClock[i].NotifyExitTransitionFinished -= StopTicking;
            }
        }

        /// <summary>
        /// The window argument is ignored, so any window in the array triggers the same player
        /// call.
        /// </summary>
        private void StartTicking(IUiController _) => _musicPlayer.StartTicking();
        private void StopTicking(IUiController _) => _musicPlayer.StopTicking();
    }
}
