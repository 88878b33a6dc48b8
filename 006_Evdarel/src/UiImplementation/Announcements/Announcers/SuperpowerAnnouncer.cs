/*
 * Base for superpower event announcers. It resolves the superpower by the payload's id, localizes
 * its name, and lets each subclass word the message, while the title stays the fixed information
 * alert. The icon defaults to the superpower's own icon, and a subclass can override GetIcon to
 * supply another.
 */
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.ColorPalette;
using Evdarel.Localization;
using Evdarel.Superpowers;
using I2.Loc;
using UnityEngine;
using Loc = I2.Loc.ScriptLocalization.Tabellenblatt1;

namespace Evdarel.UiImplementation.Announcements.Announcers
{
    public abstract class SuperpowerAnnouncer : Announcer<SuperpowerAnnouncementData>
    {
        private readonly ISuperpowersReader _superpowersReader;

        protected SuperpowerAnnouncer(AnnouncementData visualData, AnnouncementsPresenter presenter,
            ColorPalettePreset colorPalette, ISuperpowersReader superpowersReader,
            AnnouncementsVisualsRepository visualsRepository) : base(visualData, presenter, colorPalette,
            visualsRepository)
        {
            _superpowersReader = superpowersReader.AssertNotNull();
        }

        protected override (string title, string message, Sprite icon) GetTextAndIcon(SuperpowerAnnouncementData data)
        {
            var title = Loc._14_Alert_information;
            var superpower = _superpowersReader.GetById(data.SuperpowerId);
            var message = GetMessage(superpower.Name.Localized());
            var icon = GetIcon(superpower);

            return (title, message, icon);
        }

        /// <summary>
        /// Receives the name already localized, so subclasses insert it directly into their
        /// templates.
        /// </summary>
        protected abstract string GetMessage(string superpowerNameLocalized);

        protected virtual Sprite GetIcon(ISuperpowerData superpowerData)
        {
            return superpowerData.Icon;
        }
    }
}
