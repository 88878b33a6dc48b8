/*
 * Builds two static BufferedAnnouncer instances, one for CityData and one for
 * ImminentImpactAnnouncementData. Each wraps an announcer that ignores every posted announcement
 * and a loop manager that does nothing.
 */
using Ralvevik.BlindTime.Update.Listeners;
using Ralvevik.BlindTime.Update.Managers;
using Evdarel.Cities;
using Evdarel.UiImplementation.Announcements.Announcers;
using UnityEngine;

namespace Evdarel.UiImplementation.Announcements
{
    public static class AnnouncementsAotTrick
    {
        /// <summary>
        /// Both pass 0 as the second argument. Because the loop manager given here refuses
        /// subscriptions, no update reaches the announcer through it.
        /// </summary>
        private static BufferedAnnouncer<CityData> _cityStub = new BufferedAnnouncer<CityData>(new StubAnnouncer<CityData>(), 0, new StubLoopManager());
        private static BufferedAnnouncer<ImminentImpactAnnouncementData> _impactStub = new BufferedAnnouncer<ImminentImpactAnnouncementData>(new StubAnnouncer<ImminentImpactAnnouncementData>(), 0, new StubLoopManager());

        private class StubAnnouncer<TData> : IAnnouncer<TData>
        {
            public void PostAnnouncement(TData data)
            {
            }
        }

        /// <summary>
        /// Satisfies ILoopManager without tracking any subscribers. Subscribe and
        /// SubscribeTimeDependant report false, and the other members ignore their calls.
        /// </summary>
        private class StubLoopManager : ILoopManager
        {
            public void NotifySubscribers(float deltaTime)
            {
            }

            public bool Subscribe(IUpdateable subscriber)
            {
                return false;
            }

            public bool SubscribeTimeDependant(IUpdateable subscriber)
            {
                return false;
            }

            public void Unsubscribe(IUpdateable subscriber)
            {
            }

            public void UnsubscribeTimeDependant(IUpdateable subscriber)
            {
            }
        }
    }
}
