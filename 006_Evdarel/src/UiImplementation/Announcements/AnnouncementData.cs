/*
 * Holds the settings for one kind of announcement as a struct that Unity serializes: a priority, a
 * major flag, a palette color id and a sound. Callers can only read them through properties.
 */
using System;
using Evdarel.ColorPalette;
using UnityEngine;

namespace Evdarel.UiImplementation.Announcements
{
    [Serializable]
    public struct AnnouncementData
    {
        [SerializeField]
        private int _priority;

        [SerializeField]
        private bool _isMajor;

        [SerializeField]
        [ColorId]
        private string _colorId;

        [SerializeField]
        private AudioClip _sound;

        public int Priority => _priority;

        public bool IsMajor => _isMajor;

        public string ColorId => _colorId;

        public AudioClip Sound => _sound;
    }
}
