/*
 * Tints a Graphic to match the state of the nearest ExtendableButton on it or its parents. Colors
 * come from the palette's color block for the serialized color id, supplied through Zenject
 * injection. Awake subscribes to the button's state stream, and OnDestroy disposes that
 * subscription. If no button is found, the error is logged and this component removes itself.
 */
using Evdarel.ColorPalette;
using Evdarel.Utilities.Logging;
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Evdarel.UITools
{
    [RequireComponent(typeof(Graphic))]
    public sealed class ButtonGraphic : MonoBehaviour
    {
        [SerializeField, ColorId] private string _colorId;
        
        private ExtendableButton _button;

        private Graphic      _graphic;
        private ColorBlock   _colorBlock;
        private IDisposable  _subscription;

        [Inject]
        private void Init(ColorPalettePreset palette)
        {
            // Until this runs, _colorBlock holds the default struct with all-zero colors.
            _colorBlock = palette.GetColorBlock(_colorId);
        }

        private void Awake()
        {
            _button   = GetComponentInParent<ExtendableButton>();
            _graphic  = GetComponent<Graphic>();
            if (_button != null)
            {
                _subscription = _button.StateChanged.Subscribe(OnStateChanged);
            }
            else
            {
                BlindLog.Error("No ExtendableButton component in parent of " + name + "!");
                // Removes only this component, not its GameObject. OnDestroy still runs, and there
                // _subscription is null, hence the null-conditional.
                Destroy(this);
            }
        }
        
        private void OnDestroy()
        {
           _subscription?.Dispose();
        }

        private void OnStateChanged(UISelectionState state)
        {
            switch (state)
            {
                case UISelectionState.Normal:
                    _graphic.color = _colorBlock.normalColor;
                    break;
                case UISelectionState.Highlighted:
                    _graphic.color = _colorBlock.highlightedColor;
                    break;
                case UISelectionState.Pressed:
                    _graphic.color = _colorBlock.pressedColor;
                    break;
                case UISelectionState.Selected:
                    _graphic.color = _colorBlock.selectedColor;
                    break;
                case UISelectionState.Disabled:
                    _graphic.color = _colorBlock.disabledColor;
                    break;
                default:
                    // Any state not listed here falls back to black.
                    _graphic.color = Color.black;
                    break;
            }
        }
        
    }
}
