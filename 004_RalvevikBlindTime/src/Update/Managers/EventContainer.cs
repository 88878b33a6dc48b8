/*
 * Maps priorities to subscriber lists in ascending key order, creating each list the first time
 * its priority is requested.
 */
using System.Collections.Generic;
using Ralvevik.BlindTime.Update.Events;

namespace Ralvevik.BlindTime.Update.Managers {
    internal sealed class EventContainer : IEventContainer {
        private readonly SortedList<int, EventList> _events = new SortedList<int, EventList>(capacity: 10);

        public IList<EventList> SortedEvents => _events.Values;

        public EventList GetListWithPriority(int priority) {
            // Lists are created but never removed, so a priority that has been used once stays in
            // SortedEvents.
            if (!_events.TryGetValue(priority, out var list)) {
                list = new EventList();
                _events[priority] = list;
            }

            return list;
        }
    }
}
