/*
 * Describes a subscriber list with deferred removal: subscribing and unsubscribing, reading the
 * elements, and applying queued removals with FlushRemovalQueue.
 */
using System.Collections.Generic;
using Ralvevik.BlindTime.Update.Listeners;
using JetBrains.Annotations;

namespace Ralvevik.BlindTime.Update.Events {
    internal interface IEventList {
        [PublicAPI]
        IReadOnlyList<IUpdateable> Elements { get; }

        [PublicAPI]
        bool IsEmpty { get; }

        [PublicAPI]
        void FlushRemovalQueue();

        [PublicAPI]
        bool Subscribe(IUpdateable subscriber);

        [PublicAPI]
        void Unsubscribe(IUpdateable subscriber);

        [PublicAPI]
        string ToString();
    }
}
