/*
 * Announces completed research through the shared Announcer pipeline, taking the icon from
 * ResearchIconsMapping instead of the visuals asset.
 */
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.ColorPalette;
using Evdarel.Localization;
using Evdarel.Research.Data;
using I2.Loc;
using JetBrains.Annotations;
using UnityEngine;
using Loc = I2.Loc.ScriptLocalization.Tabellenblatt1;

namespace Evdarel.UiImplementation.Announcements.Announcers
{
    [UsedImplicitly]
    public sealed class ResearchAnnouncer : Announcer<ResearchAnnouncementData>
    {
        private readonly ResearchIconsMapping _iconsMapping;

        public ResearchAnnouncer(AnnouncementData visualData, AnnouncementsPresenter presenter,
            ColorPalettePreset colorPalette, AnnouncementsVisualsRepository visualsRepository,
            ResearchIconsMapping iconsMapping) :
            base(visualData, presenter, colorPalette, visualsRepository)
        {
            _iconsMapping = iconsMapping.AssertNotNull();
        }

        protected override (string title, string message, Sprite icon) GetTextAndIcon(ResearchAnnouncementData data)
        {
            var title = Loc._14_Alert_information;
            var message = string.Format(Loc._14_Alert_researchComplete, data.Research.Localized());
            // The same research key fills the message's {0} slot after localization and goes
            // unchanged to GetIconForResearch, so both the localization table and the icon mapping
            // must know that key.
            return (title, message, _iconsMapping.GetIconForResearch(data.Research));
        }
    }
}
