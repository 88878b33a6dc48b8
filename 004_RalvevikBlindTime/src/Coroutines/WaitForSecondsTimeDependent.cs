using Ralvevik.BlindTime.Update.Listeners;
using Ralvevik.BlindTime.Update.Managers;
using UnityEngine;

namespace Ralvevik.BlindTime.Coroutines {
    /// <summary>
    /// Waits for the given seconds of the loop manager's time-dependant updates, so the wait
    /// stops while the game is paused and follows the time scale.
    /// </summary>
    public sealed class WaitForSecondsTimeDependent : CustomYieldInstruction, IUpdateable {
        private readonly ILoopManager _loopManager;
        private readonly float _seconds;
        private float _elapsed;

        public override bool keepWaiting => _elapsed < _seconds;

        public int UpdatePriority => 0;

        public WaitForSecondsTimeDependent(float seconds, ILoopManager loopManager) {
            _seconds = seconds;
            _loopManager = loopManager;
            if (keepWaiting) {
                _loopManager.SubscribeTimeDependant(this);
            }
        }

        public void OnUpdate(float deltaTime) {
            _elapsed += deltaTime;
            if (!keepWaiting) {
                _loopManager.UnsubscribeTimeDependant(this);
            }
        }
    }
}
