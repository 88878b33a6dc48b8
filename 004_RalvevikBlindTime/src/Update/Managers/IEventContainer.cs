/*
 * Gives ordered access to per-priority lists and fetches one list by priority.
 */
using System.Collections.Generic;
using Ralvevik.BlindTime.Update.Events;

namespace Ralvevik.BlindTime.Update.Managers {
    internal interface IEventContainer {
        IList<EventList> SortedEvents { get; }

        EventList GetListWithPriority(int priority);
    }
}
