/*
 * A diplomacy button shows one superpower's icon and localized name, plus a treaty indicator whose
 * color marks a treaty and whose width grows with lane distance. Init receives the reader and
 * palette, and SetUp then ties the button to a superpower id and a click callback. Awake saves the
 * indicator's original color and width, which SetTreaty and Kill use to reset it, and subscribes
 * to localization changes so the name is refreshed in the current language. Kill turns it into a
 * non-interactable dead entry.
 */
using System;
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.ColorPalette;
using Evdarel.Diplomacy;
using Evdarel.Localization;
using Evdarel.Superpowers;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Evdarel.UiImplementation.Widgets
{
    public class DiplomacyPowerButton : MonoBehaviour
    {
        [SerializeField] private UnityEngine.UI.Button _powerButton = null;
        [SerializeField] private Image            _powerIcon      = null;
        [SerializeField] private TMP_Text         _powerName      = null;
        [SerializeField] private Image            _treatyIndicator = null;

        [SerializeField] private float _angle = 0f;

        [SerializeField, ColorId] private string _activeColorId  = null;
        [SerializeField, ColorId] private string _focusedColorId = null;

        [SerializeField] private Sprite _deadPowerSprite = null;

        private ISuperpowersReader _reader;
        private ColorPalettePreset _palette;
        
        private Color _originalColor;
        private float _originalSize;
        
        public float Angle => _angle;
        public int SuperpowerId { get; private set; }
        
        [Inject]
        public void Init(ISuperpowersReader reader, ColorPalettePreset palette)
        {
            _reader = reader.AssertNotNull(nameof(Init));
            _palette = palette.AssertNotNull(nameof(Init));

            // -1 means no superpower is bound yet; OnLocalizationChanged skips the lookup until
            // SetUp stores a real id.
            SuperpowerId = -1;
        }

        public void SetUp(int superpowerId, Action<int, string> clickCallback)
        {
            var data = _reader.GetById(superpowerId);

            _powerIcon.sprite   = data.Icon;
            _powerName.text     = data.Name.Localized();
            SuperpowerId = superpowerId;
            
            if (_powerButton != null)
            {
                _powerButton.interactable = true;
                // Removes the listener from any earlier SetUp, so calling SetUp again does not
                // stack callbacks.
                _powerButton.onClick.RemoveAllListeners();
                // The callback gets the id and the raw Name value from the data, not the localized
                // text shown on the label.
                _powerButton.onClick.AddListener(() => clickCallback(superpowerId, data.Name));
            }
        }

        public void SetTreaty(ITreaty treaty, float laneDistance = 0f, Color color = new Color())
        {
            // Without a treaty the indicator returns to the color saved in Awake; the default
            // parameter is transparent black.
            _treatyIndicator.color = treaty != null ? color : _originalColor;

            var sizeDelta = _treatyIndicator.rectTransform.sizeDelta;
            // The width is always built from the original width, so repeated calls do not add up.
            // Example: original 10, laneDistance 4 gives 12.
            sizeDelta.x = _originalSize + laneDistance / 2f;
            _treatyIndicator.rectTransform.sizeDelta = sizeDelta;
        }
        
        /// <summary>
        /// Write-only: the focused color when true, the active color when false.
        /// </summary>
        public bool Highlighted { set => _powerIcon.color = _palette.GetColor(value ? _focusedColorId : _activeColorId); }

        public void Kill()
        {
            // Resets the indicator to its original color and width.
            SetTreaty(null);
            _powerIcon.sprite = _deadPowerSprite;
            _powerIcon.color = _palette.GetColor(_activeColorId);
            _powerButton.interactable = false;
        }

        private void OnLocalizationChanged()
        {
            if (SuperpowerId >= 0)
                _powerName.text = _reader.GetById(SuperpowerId).Name.Localized();
        }

        private void Awake()
        {
            // Saved before any SetTreaty call, since SetTreaty falls back to these values.
            _originalColor = _treatyIndicator.color;
            _originalSize = _treatyIndicator.rectTransform.sizeDelta.x;
            
            LocalizationManager.OnLocalizeEvent += OnLocalizationChanged;
        }

        private void OnDestroy()
        {
            LocalizationManager.OnLocalizeEvent -= OnLocalizationChanged;
        }
    }
}
