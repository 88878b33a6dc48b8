/*
 * Announces a first strike by a superpower. It hands all dependencies to SuperpowerAnnouncer
 * unchanged and overrides only the message text and the icon.
 */
using Evdarel.ColorPalette;
using Evdarel.Superpowers;
using I2.Loc;
using JetBrains.Annotations;
using UnityEngine;

namespace Evdarel.UiImplementation.Announcements.Announcers
{
    [UsedImplicitly]
    public sealed class FirstStrikeAnnouncer : SuperpowerAnnouncer
    {
        public FirstStrikeAnnouncer(
            AnnouncementData visualData,
            AnnouncementsPresenter presenter,
            ColorPalettePreset colorPalette,
            ISuperpowersReader superpowersReader,
            AnnouncementsVisualsRepository visualsRepository)
            : base(visualData, presenter, colorPalette, superpowersReader, visualsRepository)
        {
        }

        protected override string GetMessage(string superpowerNameLocalized)
        {
            // The superpower's localized name goes into the localized first-strike template as
            // format argument {0}.
            return string.Format(ScriptLocalization.Tabellenblatt1._14_Alert_FirstStrike, superpowerNameLocalized);
        }

        protected override Sprite GetIcon(ISuperpowerData superpowerData)
        {
            // superpowerData is not read, so every superpower gets the same sprite.
            return VisualsRepository.FirstStrikeIcon;
        }
    }
}
