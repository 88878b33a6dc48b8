/*
 * Base for announcers that go through AnnouncementsPresenter. PostAnnouncement combines the fixed
 * color, sound, priority and major flag from its AnnouncementData with the title, message and icon
 * a subclass derives from the payload, then posts the result. Subclasses only implement
 * GetTextAndIcon.
 */
using UnityEngine;
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.ColorPalette;

namespace Evdarel.UiImplementation.Announcements.Announcers
{
    public abstract class Announcer<TData> : IAnnouncer<TData> where TData : struct
    {
        private readonly AnnouncementData _visualData;
        private readonly ColorPalettePreset _colorPalette;
        private readonly AnnouncementsPresenter _presenter;

        protected AnnouncementsVisualsRepository VisualsRepository { get; }

        protected Announcer(AnnouncementData visualData, AnnouncementsPresenter presenter,
            ColorPalettePreset colorPalette, AnnouncementsVisualsRepository visualsRepository)
        {
            _visualData = visualData;
            _colorPalette = colorPalette.AssertNotNull();
            _presenter = presenter.AssertNotNull();
            VisualsRepository = visualsRepository.AssertNotNull();
        }

        public void PostAnnouncement(TData data)
        {
            // The color id is resolved through the palette on every post rather than once in the
            // constructor.
            var color = _colorPalette.GetColor(_visualData.ColorId);
            var sound = _visualData.Sound;
            var (title, message, icon) = GetTextAndIcon(data);
            var presentationData = new AnnouncementPresentationData(title, message, icon, color, sound);
            _presenter.PostAnnouncement(_visualData.Priority, _visualData.IsMajor, presentationData);
        }

        /// <summary>
        /// The payload is read only here, so a subclass may ignore it entirely, as
        /// ImminentImpactAnnouncer does.
        /// </summary>
        protected abstract (string title, string message, Sprite icon) GetTextAndIcon(TData data);
    }
}
