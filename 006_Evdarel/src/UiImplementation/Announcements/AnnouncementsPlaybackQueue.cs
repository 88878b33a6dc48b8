/*
 * Plays announcements on one AnnouncementView one at a time and keeps pending ones in a SortedList
 * ordered by the comparer it is given. Enqueue starts playback when the new priority is greater
 * than the one on screen. ShowNextAnnouncement passes itself to the view as the completion
 * callback, so each finished announcement pulls the next until the list is empty.
 */
using System.Collections.Generic;
using Ralvevik.BlindUtilities.Misc;
using Evdarel.UiImplementation.Widgets;
using JetBrains.Annotations;

namespace Evdarel.UiImplementation.Announcements
{
    /// <summary>
    /// Controls consecutive playback of animations.
    /// </summary>
    public sealed class AnnouncementsPlaybackQueue
    {
        private readonly AnnouncementView _view;
        private readonly SortedList<int, AnnouncementPresentationData> _queue;
        /// <summary>
        /// Priority of the announcement on screen, or -1 when idle, so on an idle queue any
        /// priority of 0 or above starts playback at once.
        /// </summary>
        private int _currentAnnouncementPriority;

        public AnnouncementsPlaybackQueue([NotNull] AnnouncementView view)
        {
            _view = view;
            _queue = new SortedList<int, AnnouncementPresentationData>(new NoCollisionComparer<int>(true));
            _currentAnnouncementPriority = -1;
        }

        public void Enqueue(int priority, AnnouncementPresentationData announcementData)
        {
            _queue.Add(priority, announcementData);
            // Example: while priority 2 plays, enqueuing priority 1 only waits in the list.
            // Enqueuing priority 5 calls ShowNextAnnouncement at once, which shows whichever entry
            // the comparer puts first. The item already on screen was removed when it was shown
            // and is not put back.
            if (priority > _currentAnnouncementPriority)
            {
                ShowNextAnnouncement();
            }
        }

        public void Clear()
        {
            _queue.Clear();
            _view.Clear();
            _currentAnnouncementPriority = -1;
        }

        private void ShowNextAnnouncement()
        {
            if (_queue.Count == 0)
            {
                _currentAnnouncementPriority = -1;
                return;
            }

            _currentAnnouncementPriority = _queue.Keys[0];
            var presentationData = _queue.Values[0];
            _queue.RemoveAt(0);
            _view.ShowAnnouncement(presentationData, ShowNextAnnouncement);
        }
    }
}
