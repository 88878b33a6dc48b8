/*
 * Immutable bundle of what one shown announcement needs: header and message text, an icon with its
 * tint color, and a sound that stays null when the caller passes none.
 */
using UnityEngine;

namespace Evdarel.UiImplementation.Announcements
{
    public readonly struct AnnouncementPresentationData
    {
        public readonly string Header;
        public readonly string Message;
        public readonly Sprite Icon;
        public readonly Color IconColor;
        public readonly AudioClip Sound;

        public AnnouncementPresentationData(string header, string message, Sprite icon, Color iconColor, AudioClip sound = null)
        {
            Header = header;
            Message = message;
            Icon = icon;
            IconColor = iconColor;
            Sound = sound;
        }
    }
}
