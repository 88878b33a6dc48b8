/*
 * Lets the player rebind hotkeys by clicking a button and then pressing a key. Saved bindings are
 * loaded into HotkeyConfig on awake. Selecting a button makes it current, shows the "press key"
 * text and subscribes this window to the update loop, where OnUpdate polls the pressed key each
 * frame. A free key is bound, saved back to the options container, and the selection is cleared. A
 * key already used by another action highlights both buttons in the error colour and keeps
 * waiting. Hiding the window, selecting the same button again or resetting the bindings cancels a
 * pending rebind.
 */
using System.Linq;
using Ralvevik.BlindTime.Update.Listeners;
using Ralvevik.BlindTime.Update.Managers;
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.ColorPalette;
using Evdarel.Data.PersistentData;
using Evdarel.Hotkeys;
using Evdarel.InputUtilities;
using Evdarel.UiImplementation.Widgets;
using Evdarel.UiSystem.Window;
using I2.Loc;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;

namespace Evdarel.UiImplementation.Windows
{
    public sealed class HotkeyRebindWindow : WindowController, IUpdateable
    {
        public int UpdatePriority => 0;

        [SerializeField] private LocalizedString _pressKeyLoc;

        [SerializeField, ColorId] private string _normalColorId;
        [SerializeField, ColorId] private string _errorColorId;
        
        private HotkeyRebindButton[] _buttons;
        private HotkeyConfig _hotkeyConfig;
        private ILoopManager _loopManager;
        private IOptionsContainer _optionsContainer;
        private ColorBlock _normalColor;
        private ColorBlock _errorColor;

        private HotkeyRebindButton _currentButton;

        [Inject]
        public void Init(HotkeyConfig hotkeyConfig, ILoopManager loopManager, IOptionsContainer optionsContainer, 
            ColorPalettePreset colorPalette, HotkeyRebindButton[] buttons)
        {
            _hotkeyConfig = hotkeyConfig.AssertNotNull(nameof(Init));
            _buttons = buttons.AssertNotNull(nameof(Init));
            _optionsContainer = optionsContainer.AssertNotNull(nameof(Init));
            _loopManager = loopManager.AssertNotNull(nameof(Init));
            
            // colors
            _normalColor = colorPalette.GetColorBlock(_normalColorId);
            _errorColor = colorPalette.GetColorBlock(_errorColorId);
        }

        protected override void AwakeImpl()
        {
            base.AwakeImpl();
            
            // Loads the stored bindings into the config that all labels and rebinds read from.
            _hotkeyConfig.Deserialize(_optionsContainer.Hotkeys);
        }

        void Start()
        {
            foreach (var button in _buttons)
            {
                button.ButtonSelected += OnButtonSelected;
            }
            UpdateRebindButtons();
        }

        private void OnEnable()
        {
            // Refreshes the labels so they match the config each time the window is re-enabled.
            UpdateRebindButtons();
        }

        private void OnDestroy()
        {
            foreach (var button in _buttons)
            {
                button.ButtonSelected -= OnButtonSelected;
            }
        }

        public void OnUpdate(float deltaTime)
        {
            var currentKey = KeyUtilities.GetCurrentKey();
            // None means no key this frame, and Mouse0 is the left click, so a left click is never
            // taken as the new key.
            switch (currentKey)
            {
                case KeyCode.None:
                case KeyCode.Mouse0:
                    break;
                default:
                    // OnUpdate is subscribed only while a button is current, so _currentButton is
                    // set here. A key bound to another action is refused. Pressing the key the
                    // action already has fails the second test, so the action is rebound to the
                    // same key and the wait ends.
                    if (_hotkeyConfig.ContainsKey(currentKey) &&
                        _hotkeyConfig.GetBindingForAction(_currentButton.Action) != currentKey)
                    {
                        // Clearing first leaves only the latest conflicting pair highlighted.
                        ClearError();
                        ShowDuplicateError(currentKey);
                    }
                    else
                    {
                        _hotkeyConfig.RebindAction(_currentButton.Action, currentKey);
                        // The whole config is serialized and stored after each successful rebind.
                        _optionsContainer.Hotkeys = _hotkeyConfig.Serialize();
            
                        ResetCurrentButton();
                        _loopManager.Unsubscribe(this);
                    }
                    break;
            }
        }
        
        private void OnButtonSelected(HotkeyRebindButton hotkeyButton)
        {
            // Clears the UI selection so the clicked button does not stay selected.
            EventSystem.current.SetSelectedGameObject(null);

            if (_currentButton == hotkeyButton) // disable rebind when selecting the same button 
            {
                ResetCurrentButton();
                return;
            }

            // update the string on currently selected button and store the new button
            if (_currentButton != null)
            {
                // Switching straight to another button restores the previous button's label to its
                // bound key.
                _currentButton.KeyText.text = _hotkeyConfig.GetBindingForAction(_currentButton.Action).ToString();
            }
            _currentButton = hotkeyButton;
            
            // update the visuals and subscribe to input
            hotkeyButton.KeyText.text = _pressKeyLoc;
            _loopManager.Subscribe(this);
        }
        
        private void ResetCurrentButton()
        {
            // Requires a current button; callers either check for null or are reached only while
            // one is set.
            _currentButton.KeyText.text = _hotkeyConfig.GetBindingForAction(_currentButton.Action).ToString();
            _currentButton = null;
                
            EventSystem.current.SetSelectedGameObject(null);
            _loopManager.Unsubscribe(this);
            ClearError();
        }

        private void ClearError()
        {
            foreach (var button in _buttons)
            {
                button.SetColor(_normalColor);
            }
        }
        
        protected override void OnHide()
        {
            base.OnHide();

            if (_currentButton != null)
            {
                ResetCurrentButton();
            }
            
            _loopManager.Unsubscribe(this);
        }
        
        public void ResetBindings()
        {
            // Resets the binds in the config, cancels a pending rebind, redraws every label and
            // saves the result.
            _hotkeyConfig.ResetBinds();
            if (_currentButton != null)
            {
                ResetCurrentButton();
            }
            UpdateRebindButtons();
            _optionsContainer.Hotkeys = _hotkeyConfig.Serialize();
        }

        private void UpdateRebindButtons()
        {
            for (int i = 0; i < _buttons.Length; i++)
            {
                _buttons[i].KeyText.text = _hotkeyConfig.GetBindingForAction(_buttons[i].Action).ToString();
            }
            ClearError();
        }

        private void ShowDuplicateError(KeyCode currentKey)
        {
            // Finds the button whose action already uses the pressed key, so it can be highlighted
            // together with the current one.
            var duplicatedKeyButton = _buttons.FirstOrDefault(b =>
                _hotkeyConfig.GetBindingForAction(b.Action) == currentKey);

            _currentButton.SetColor(_errorColor);
            duplicatedKeyButton.SetColor(_errorColor);
        }

        public void OnBack()
        {
            Close();
        }
    }
}
