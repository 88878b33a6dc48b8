/*
 * Schedules the two timed tutorial sequences. Once Init subscribes it to the loop manager, it adds
 * up frame time and fires the welcome sequence after one second and the alliances sequence after
 * 240 seconds, each one once. Dispose removes the subscription. The trigger decides whether a
 * sequence is actually shown.
 */
using System;
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.Game;
using Ralvevik.BlindTime.Update.Listeners;
using Ralvevik.BlindTime.Update.Managers;
using JetBrains.Annotations;
using Zenject;

namespace Evdarel.Tutorial
{
    [UsedImplicitly]
    public sealed class TutorialBehaviour : IGameInitializable, IUpdateable, IDisposable
    {
        /// <summary>
        /// Seconds of update time, counted from subscription, before the alliances sequence is
        /// triggered.
        /// </summary>
        private const float ALLIANCES_TUTORIAL_DELAY = 240.0f;
        private readonly ILoopManager _loopManager;
        private readonly ITutorialTrigger _trigger;
        private float _timer;
        private bool _welcomePending;
        private bool _alliancesPending;

        public int UpdatePriority { get; } = 0;

        [Inject]
        public TutorialBehaviour(ILoopManager loopManager, ITutorialTrigger trigger)
        {
            _loopManager = loopManager.AssertNotNull();
            _trigger = trigger.AssertNotNull();
            _welcomePending = _alliancesPending = true;
        }

        public void Init()
        {
            _loopManager.SubscribeTimeDependant(this);
        }

        public void OnUpdate(float deltaTime)
        {
            // The timer counts only time since Init. The pending flags make each trigger fire at
            // most once per instance, even though the timer keeps growing.
            _timer += deltaTime;
            if (_welcomePending && _timer > 1.0f)
            {
                _welcomePending = false;
                _trigger.TriggerTutorialSequence(TutorialStepId.Welcome);
            }

            if (_alliancesPending && _timer > ALLIANCES_TUTORIAL_DELAY)
            {
                _alliancesPending = false;
                _trigger.TriggerTutorialSequence(TutorialStepId.Alliances);
            }
        }

        public void Dispose()
        {
            _loopManager.UnsubscribeTimeDependant(this);
        }
    }
}
