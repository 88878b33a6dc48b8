/*
 * Formats a superweapon research announcement. The base Announcer presents it, and this class
 * supplies a title, a message naming the superpower and the weapon type, and the weapon's ready
 * icon.
 */
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.ColorPalette;
using Evdarel.Localization;
using Evdarel.Rockets;
using Evdarel.Superpowers;
using Evdarel.Superweapons;
using I2.Loc;
using UnityEngine;

namespace Evdarel.UiImplementation.Announcements.Announcers
{
    [JetBrains.Annotations.UsedImplicitly]
    public sealed class SuperweaponResearchAnnouncer : Announcer<SuperweaponResearchAnnouncementData>
    {
        private readonly SuperweaponIconsRepository _superweaponIconsRepository;
        private readonly ISuperpowersReader _superpowersReader;

        public SuperweaponResearchAnnouncer(
            AnnouncementData visualData,
            AnnouncementsPresenter presenter,
            ColorPalettePreset colorPalette,
            AnnouncementsVisualsRepository visualsRepository,
            ISuperpowersReader superpowersReader,
            SuperweaponIconsRepository superweaponIconsRepository) : base(visualData, presenter, colorPalette, visualsRepository)
        {
            _superpowersReader = superpowersReader.AssertNotNull();
            _superweaponIconsRepository = superweaponIconsRepository.AssertNotNull();
        }

        /// <summary>
        /// Returns title, body and icon in that order. The superpower is looked up by id and its
        /// Name is localized before it goes into the message.
        /// </summary>
        protected override (string, string, Sprite) GetTextAndIcon(SuperweaponResearchAnnouncementData data)
        {
            var superpowerName = _superpowersReader.GetById(data.SuperpowerId).Name;
            var weaponName = data.WeaponType;
            // The weapon type goes into the message as it is and also serves as the key for the
            // ready icon, so both come from the same value.
            return (ScriptLocalization.Tabellenblatt1._14_Alert_information,
                    string.Format(ScriptLocalization.Tabellenblatt1._14_Alert_SuperResearch, superpowerName.Localized(),
                        weaponName), _superweaponIconsRepository.GetReadyIcon(data.WeaponType));
        }
    }
}
