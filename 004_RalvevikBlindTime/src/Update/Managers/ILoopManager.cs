/*
 * Takes a per-frame delta to pass on to subscribers, and subscribes or unsubscribes them as
 * regular or time-dependent updates.
 */
using Ralvevik.BlindTime.Update.Listeners;
using JetBrains.Annotations;

namespace Ralvevik.BlindTime.Update.Managers {
    public interface ILoopManager {
        [PublicAPI]
        void NotifySubscribers(float deltaTime);

        [PublicAPI]
        bool Subscribe(IUpdateable subscriber);

        [PublicAPI]
        bool SubscribeTimeDependant(IUpdateable subscriber);

        [PublicAPI]
        void Unsubscribe(IUpdateable subscriber);

        [PublicAPI]
        void UnsubscribeTimeDependant(IUpdateable subscriber);
    }
}
