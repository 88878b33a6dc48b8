/*
 * Serializable styling rule for one credits entry type: font size, a palette color id, vertical
 * size and an extra angle.
 */
using Evdarel.ColorPalette;
using System;
using UnityEngine;
using UnityEngine.Serialization;

namespace Evdarel.UiImplementation.Windows.Credits
{
    [Serializable]
    public class CreditsTextFormat
    {
        [SerializeField] private CreditsEntryType  _entryType;
        [SerializeField] private float             _fontSize;
        /// <summary>
        /// Chosen through the ColorId attribute, so it holds a palette key rather than a color
        /// value.
        /// </summary>
        [SerializeField, ColorId] private string   _colorId;
        [SerializeField] private float             _ySize;
        [SerializeField] private float             _additionalAngle;

        public CreditsEntryType EntryType     => _entryType;
        public float            FontSize      => _fontSize;
        public string           ColorId       => _colorId;
        public float            YSize         => _ySize;
        public float            AdditionalAngle => _additionalAngle;
    }
}
