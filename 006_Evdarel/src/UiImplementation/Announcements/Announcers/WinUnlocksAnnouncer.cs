/*
 * Queues unlock announcements for superpowers given by name and shows them one after another.
 * Showing starts once the UI controller reports that its enter transition has finished. Only the
 * post that takes the queue from empty to one item subscribes to that event. After the event
 * fires, the view's completion callback chains each announcement to the next until the queue is
 * empty.
 */
using System.Collections.Generic;
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.Localization;
using Evdarel.Superpowers;
using Evdarel.UiImplementation.Widgets;
using Evdarel.UiSystem.BaseTypes;
using I2.Loc;
using UnityEngine;

namespace Evdarel.UiImplementation.Announcements.Announcers
{
    [JetBrains.Annotations.UsedImplicitly]
    public sealed class WinUnlocksAnnouncer : IAnnouncer<string>
    {
        private readonly ISuperpowersReader _superpowersReader;
        /// <summary>
        /// Announcements waiting to be shown. A non-empty queue means a subscription or a display
        /// chain is already under way.
        /// </summary>
        private readonly Queue<AnnouncementPresentationData> _presentationQueue;
        private AnnouncementView _announcementView;
        private IUiController _uiController;


        public WinUnlocksAnnouncer(ISuperpowersReader superpowersReader, IUiController uiController,
            AnnouncementView view)
        {
            _superpowersReader = superpowersReader.AssertNotNull();
            _uiController = uiController.AssertNotNull();
            _announcementView = view.AssertNotNull();
            _presentationQueue = new Queue<AnnouncementPresentationData>();
        }

        public void PostAnnouncement(string superpowerName)
        {
            var superpower = _superpowersReader.GetByName(superpowerName);
            var data = new AnnouncementPresentationData(ScriptLocalization.Tabellenblatt1._14_Alert_information,
                string.Format(ScriptLocalization.Tabellenblatt1._11_TM_UnlockMessage,
                    superpowerName.Localized()), superpower.Icon, Color.white);
            _presentationQueue.Enqueue(data);
            // Subscribing only when the queue goes from empty to one item avoids stacking
            // handlers, and later posts simply wait in the queue. For example, three posts before
            // the transition make a single subscription that shows all three in order.
            if (_presentationQueue.Count == 1)
            {
                _uiController.NotifyEnterTransitionFinished += OnEndingWindowEnter;
            }
        }

        private void OnEndingWindowEnter(IUiController controller)
        {
            // Unsubscribes first so the handler runs once per subscription, then starts the
            // display chain.
            controller.NotifyEnterTransitionFinished -= OnEndingWindowEnter;
            ShowAnnouncement();
        }

        private void ShowAnnouncement()
        {
            if (_presentationQueue.Count == 0)
            {
                return;
            }

            var data = _presentationQueue.Dequeue();
            // ShowAnnouncement is passed as the completion callback, so the next item is dequeued
            // when the current one ends. An empty queue ends the chain, and the next post
            // subscribes again.
            _announcementView.ShowAnnouncement(data, ShowAnnouncement);
        }
    }
}
