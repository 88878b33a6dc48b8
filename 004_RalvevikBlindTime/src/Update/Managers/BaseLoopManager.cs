/*
 * Drives two sets of subscribers from one call per frame, with each set kept in per-priority
 * lists. Regular subscribers get the raw delta on every call. Time-dependent subscribers run only
 * while the manager is not paused and the time scale is above zero, and they get the delta
 * multiplied by that scale. Subscribe and Unsubscribe find the list by the subscriber's
 * UpdatePriority, so that value must not change between the two calls.
 */
using System;
using System.Linq;
using Ralvevik.BlindTime.TimeControl;
using Ralvevik.BlindTime.Update.Events;
using Ralvevik.BlindTime.Update.Listeners;
using JetBrains.Annotations;

namespace Ralvevik.BlindTime.Update.Managers {
    public abstract class BaseLoopManager : ILoopManager, IPausable {
        private readonly ITimeManager _timeManager;

        public bool IsPaused { get; set; }

        private readonly EventContainer _eventContainer = new EventContainer();
        private readonly EventContainer _timeDependantEventContainer = new EventContainer();

        protected BaseLoopManager(ITimeManager timeManager) {
            _timeManager = timeManager;
        }

        [PublicAPI]
        public bool Subscribe(IUpdateable subscriber) {
            return _eventContainer
                  .GetListWithPriority(subscriber.UpdatePriority)
                  .Subscribe(subscriber);
        }

        [PublicAPI]
        public bool SubscribeTimeDependant(IUpdateable subscriber) {
            return _timeDependantEventContainer
                  .GetListWithPriority(subscriber.UpdatePriority)
                  .Subscribe(subscriber);
        }

        [PublicAPI]
        public void Unsubscribe(IUpdateable subscriber) {
            _eventContainer
               .GetListWithPriority(subscriber.UpdatePriority)
               .Unsubscribe(subscriber);
        }

        [PublicAPI]
        public void UnsubscribeTimeDependant(IUpdateable subscriber) {
            _timeDependantEventContainer
               .GetListWithPriority(subscriber.UpdatePriority)
               .Unsubscribe(subscriber);
        }

        [PublicAPI]
        public void NotifySubscribers(float deltaTime) {
            ProcessContainer(_eventContainer, deltaTime);

            if (!IsPaused && _timeManager.TimeScale > 0f) {
                // With a delta of 0.016 and a scale of 0.5, time-dependent subscribers receive
                // 0.008.
                ProcessContainer(_timeDependantEventContainer, deltaTime * _timeManager.TimeScale);
            }
        }

        private void ProcessContainer(IEventContainer container, float deltaTime) {
            var events = container.SortedEvents;
            for (int i = events.Count, j = 0; j < i; j++) {
                var list = events[j];
                // Removals queued since this list was last walked are applied first; removals
                // queued while it is being walked wait for its next turn.
                list.FlushRemovalQueue();
                ProcessEventList(list, deltaTime);
            }
        }

        private void ProcessEventList(EventList list, float deltaTime) {
            var elements = list.Elements;
            var k = elements.Count;
            // Walks from the last element down, using the count read before the loop, so
            // subscribers added during the walk are not reached this frame.
            for (var i = k - 1; i >= 0; i--) {
                elements[i].OnUpdate(deltaTime);
            }
        }
    }
}
