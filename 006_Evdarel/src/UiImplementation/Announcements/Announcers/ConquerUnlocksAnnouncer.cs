/*
 * Announces unlocks gained by conquest for a superpower. It passes every dependency to
 * SuperpowerAnnouncer unchanged and overrides only GetMessage, so the inherited icon choice is
 * kept.
 */
using Evdarel.ColorPalette;
using Evdarel.Superpowers;
using I2.Loc;
using JetBrains.Annotations;

namespace Evdarel.UiImplementation.Announcements.Announcers
{
    [UsedImplicitly]
    public sealed class ConquerUnlocksAnnouncer : SuperpowerAnnouncer
    {
        public ConquerUnlocksAnnouncer(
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
            // The localized unlock template receives the superpower's localized name as format
            // argument {0}.
            return string.Format(ScriptLocalization.Tabellenblatt1._11_TM_UnlockMessage, superpowerNameLocalized);
        }
    }
}
