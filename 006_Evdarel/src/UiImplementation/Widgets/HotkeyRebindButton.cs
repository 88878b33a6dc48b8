/*
 * A rebind button raises ButtonSelected with itself when clicked, so a listener can read its
 * HotkeyAction and write the new key into KeyText.
 */
using System;
using Evdarel.Hotkeys;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Evdarel.UiImplementation.Widgets
{
    [RequireComponent(typeof(Button))]
    public sealed class HotkeyRebindButton : MonoBehaviour
    {
        public event Action<HotkeyRebindButton> ButtonSelected;

        [SerializeField] private HotkeyAction _action   = default;
        [SerializeField] private TMP_Text     _keyText  = null;

        public TMP_Text KeyText => _keyText;
        public HotkeyAction Action => _action;
        private Button _button;

        public void Awake()
        {
            // RequireComponent makes sure the Button exists here.
            _button = GetComponent<Button>();
            _button.onClick.AddListener(() => { ButtonSelected?.Invoke(this); });
        }

        public void SetColor(ColorBlock color)
        {
            // Before Awake the button is still null, so the colors are not applied.
            if (_button != null)
                _button.colors = color;
        }
    }
}
