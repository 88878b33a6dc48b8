/*
 * Draws a setting as a row of bar images, coloured "used" up to a fill count and "unused" after
 * it, with buttons that step the count. Zenject calls Init to look up both colours, and then the
 * owner calls Setup, which creates the bars, turns the fraction into a count, paints the bars and
 * hooks up the buttons. Each click runs the owner's action first, then moves the count by one and
 * repaints.
 */
using Evdarel.ColorPalette;
using System;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Evdarel.Options
{
    public class OptionsBar : MonoBehaviour
    {
        [SerializeField] private Transform _barsParent;
        [SerializeField] private Image _barPrefab;
        [SerializeField] private Button _decreaseButton;
        [SerializeField] private Button _increaseButton;
        [SerializeField, ColorId] private string _unusedColorId;
        [SerializeField, ColorId] private string _usedColorId;

        private Image[] _barImages;
        private int _fillAmount;
        private Action _decreaseAction;
        private Action _increaseAction;

        private Color _usedColor;
        private Color _unusedColor;

        [Inject]
        void Init(ColorPalettePreset colorPalette)
        {
            _usedColor = colorPalette.GetColor(_usedColorId);
            _unusedColor = colorPalette.GetColor(_unusedColorId);
        }

        public void Setup(float fillAmount, Action decreaseAction, Action increaseAction, int barCount)
        {
            _barImages = new Image[barCount];
            for (int i = 0; i < barCount; i++)
            {
                _barImages[i] = Instantiate(_barPrefab.gameObject, _barsParent).GetComponent<Image>();
            }

            // The 0–1 fraction becomes a bar count: 0.3 with 10 bars gives 3 filled bars.
            _fillAmount = Mathf.RoundToInt(barCount * fillAmount);
            UpdateFill();

            _decreaseAction = decreaseAction;
            _increaseAction = increaseAction;

            _decreaseButton.onClick.AddListener(OnDecrease);
            _increaseButton.onClick.AddListener(OnIncrease);
        }

        private void OnDecrease()
        {
            _decreaseAction.Invoke();

            // Clamping to 0..bar count means clicks at either end still invoke the action but
            // leave the display unchanged.
            _fillAmount = Mathf.Clamp(_fillAmount - 1, 0, _barImages.Length);
            UpdateFill();
        }

        private void OnIncrease()
        {
            _increaseAction.Invoke();

            _fillAmount = Mathf.Clamp(_fillAmount + 1, 0, _barImages.Length);
            UpdateFill();
        }

        private void UpdateFill()
        {
            for (int i = 0; i < _barImages.Length; i++)
            {
                _barImages[i].color = _fillAmount > i ? _usedColor : _unusedColor;
            }
        }
    }
}
