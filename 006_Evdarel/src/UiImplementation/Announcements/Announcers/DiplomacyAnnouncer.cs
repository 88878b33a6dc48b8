/*
 * Turns talks results into announcements played on the diplomacy window's own queue rather than
 * through AnnouncementsPresenter. It looks up the participating superpower by id, picks localized
 * text by outcome, and enqueues the result with that superpower's icon.
 */
using System;
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.ColorPalette;
using Evdarel.Diplomacy;
using Evdarel.Localization;
using Evdarel.Rockets;
using Evdarel.Superpowers;
using I2.Loc;
using JetBrains.Annotations;
using UnityEngine;
using Loc = I2.Loc.ScriptLocalization.Tabellenblatt1;

namespace Evdarel.UiImplementation.Announcements.Announcers
{
    [UsedImplicitly]
    public sealed class DiplomacyAnnouncer : IAnnouncer<DiplomacyAnnouncementData>
    {
        private readonly ISuperpowersReader _superpowersReader;
        private readonly AnnouncementsPlaybackQueue _queue;

        public DiplomacyAnnouncer(AnnouncementsPlaybackQueue queue, ISuperpowersReader superpowersReader)
        {
            _queue = queue.AssertNotNull();
            _superpowersReader = superpowersReader.AssertNotNull();
        }

        public void PostAnnouncement(DiplomacyAnnouncementData data)
        {
            var interactingPower = _superpowersReader.GetById(data.ParticipantId);
            var (title, message) = GetAnnouncementText(data.TalksResult, interactingPower.Name);
            // White color and a null sound are fixed here, since this announcer has no
            // AnnouncementData to supply them.
            var announcement = new AnnouncementPresentationData(title, message, interactingPower.Icon, Color.white, null);
            // Fixed priority 0 starts playback when the queue is idle, where the current priority
            // is -1. Later posts wait their turn, since 0 is not greater than the 0 already
            // playing.
            _queue.Enqueue(0, announcement);
        }

        /// <summary>
        /// Failed and Completed insert the localized superpower name into the ...Line1 template,
        /// which becomes the message, and use the ...Line2 string as the title. Cancelled uses both
        /// strings unformatted. Any other TalksResult throws ArgumentOutOfRangeException.
        /// </summary>
        private static (string title, string message) GetAnnouncementText(TalksResult state, string interactingPower)
        {
            return state switch
            {
                TalksResult.Failed => (
                    Loc.NAP_Alert_Request_FailureLine2, string.Format(
                        Loc.NAP_Alert_Request_FailureLine1, interactingPower.Localized())),
                TalksResult.Completed => (
                    Loc.NAP_Alert_Request_SuccessLine2,
                    string.Format(Loc.NAP_Alert_Request_SuccessLine1, interactingPower.Localized())),
                TalksResult.Cancelled => (
                    Loc.NAP_Alert_Request_CancelLine2, Loc.NAP_Alert_Request_CancelLine1),
                _ => throw new ArgumentOutOfRangeException(nameof(state), state, null)
            };
        }
    }
}
