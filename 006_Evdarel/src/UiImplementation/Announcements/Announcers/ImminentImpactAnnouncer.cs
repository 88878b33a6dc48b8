/*
 * Produces the imminent-impact announcement from a fixed localized title and message and the
 * repository's icon, ignoring every field of the payload, so all such announcements look alike.
 * The installer wraps it in BufferedAnnouncer, so repeated impacts within the buffer window
 * collapse into the first one.
 */
using Evdarel.ColorPalette;
using Evdarel.Localization;
using I2.Loc;
using JetBrains.Annotations;
using UnityEngine;
using Loc = I2.Loc.ScriptLocalization.Tabellenblatt1;

namespace Evdarel.UiImplementation.Announcements.Announcers
{
    [UsedImplicitly]
    public sealed class ImminentImpactAnnouncer : Announcer<ImminentImpactAnnouncementData>
    {
        public ImminentImpactAnnouncer(AnnouncementData visualData, AnnouncementsPresenter presenter,
            ColorPalettePreset colorPalette, AnnouncementsVisualsRepository visualsRepository) :
            base(visualData, presenter, colorPalette, visualsRepository)
        {
        }

        protected override (string title, string message, Sprite icon) GetTextAndIcon(ImminentImpactAnnouncementData data)
        {
            var title = Loc._14_Alert_warning;
            var message = Loc._14_AleMes_rocket;
            var icon = VisualsRepository.ImminentImpactIcon;
            return (title, message, icon);
        }
    }
}
