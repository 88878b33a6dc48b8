/*
 * Sends each announcement into one of two playback queues, built from the game window's regular
 * and major announcement views and picked by the isMajor flag. Both queues and their views are
 * cleared on disposal.
 */
using System;
using Evdarel.UiImplementation.Windows;
using JetBrains.Annotations;

namespace Evdarel.UiImplementation.Announcements
{
    [UsedImplicitly]
    public class AnnouncementsPresenter : IDisposable
    {
        private readonly AnnouncementsPlaybackQueue _regularAnnouncementsQueue;
        private readonly AnnouncementsPlaybackQueue _majorAnnouncementsQueue;

        public AnnouncementsPresenter(GameWindow gameWindow)
        {
            _regularAnnouncementsQueue = new AnnouncementsPlaybackQueue(gameWindow.RegularAnnouncement);
            _majorAnnouncementsQueue = new AnnouncementsPlaybackQueue(gameWindow.MajorAnnouncement);
        }

        public void PostAnnouncement(int priority, bool isMajor, AnnouncementPresentationData presentationData)
        {
            var queue = isMajor ? _majorAnnouncementsQueue : _regularAnnouncementsQueue;
            queue.Enqueue(priority, presentationData);
        }

        /// <summary>
        /// Clear also empties each list and resets its priority to -1, so a late view callback
        /// finds nothing left to play.
        /// </summary>
        public void Dispose()
        {
            _regularAnnouncementsQueue.Clear();
            _majorAnnouncementsQueue.Clear();
        }
    }
}
