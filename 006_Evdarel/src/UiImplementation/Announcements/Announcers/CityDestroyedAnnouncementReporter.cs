/*
 * Builds the city-destroyed announcement from a fixed localized title and a localized template
 * filled with the city's localized name and population, using the icon from the visuals asset. The
 * installer wraps this reporter in BufferedAnnouncer, so a burst of destroyed cities within the
 * buffer window gives one announcement.
 */
using Evdarel.Cities;
using Evdarel.ColorPalette;
using Evdarel.Localization;
using JetBrains.Annotations;
using UnityEngine;
using Loc = I2.Loc.ScriptLocalization.Tabellenblatt1;

namespace Evdarel.UiImplementation.Announcements.Announcers
{
    [UsedImplicitly]
    public sealed class CityDestroyedAnnouncementReporter : Announcer<CityData>
    {
        public CityDestroyedAnnouncementReporter(AnnouncementData visualData, AnnouncementsPresenter presenter,
            ColorPalettePreset colorPalette, AnnouncementsVisualsRepository visualsRepository) :
            base(visualData, presenter, colorPalette, visualsRepository)
        {
        }

        protected override (string title, string message, Sprite icon) GetTextAndIcon(CityData data)
        {
            var title = Loc._14_Alert_city;
            // Argument order puts the city name at {0} and the population at {1} in the template.
            string message = string.Format(Loc._14_Alert_cityHit, data.LocName.ToString(), data.Population);
            return (title, message, VisualsRepository.CityDestroyedIcon);
        }
    }
}
