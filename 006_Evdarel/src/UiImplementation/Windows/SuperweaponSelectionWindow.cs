/*
 * Window for choosing superweapons into display slots. Callers set ProceedCommand,
 * ClearSuperweaponsCommand and WatchAdsCommand, then call InitWeaponsSelection, which gives every
 * injected SuperweaponUiItem the selection callback and availability check. LoadSuperweaponUi and
 * ClearSuperweaponSlot fill or empty a slot from repository data. UpdateToggles locks or frees the
 * items depending on how many of the two choices are real weapons, and closing the window also
 * runs the clear command.
 */
using System;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.MVRP.Command;
using Evdarel.Localization;
using Evdarel.Rockets;
using Evdarel.UITools;
using Evdarel.UITools.UICommands;
using Evdarel.UiSystem.Window;
using JetBrains.Annotations;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Evdarel.UiImplementation.Windows
{
    public class SuperweaponSelectionWindow: WindowController
    {
        [Serializable]
        private class SuperweaponUiElements
        {
            [SerializeField]
            private TMP_Text _nameText;
            [SerializeField]
            private TMP_Text _descriptionText;
            [SerializeField]
            private Image _iconImage;
            [SerializeField]
            private Graphic[] _uiElements;
            [SerializeField]
            private TextReveal[] _textReveals;

            public Image IconImage => _iconImage;

            public void SetText(string name, string description)
            {
                _nameText.text = name;
                _descriptionText.text = description;
                for (var i = 0; i < _textReveals.Length; i++)
                {
                    _textReveals[i].RevealText();
                }
            }

            public void SetColor(Color color)
            {
                for (var i = 0; i < _uiElements.Length; i++)
                {
                    _uiElements[i].color = color;
                }
            }
        }

        [SerializeField] 
        private SuperweaponUiElements[] _superweaponUi;
        [SerializeField] 
        private Color _emptySlotColor;
        [SerializeField]
        private CommandButton _watchAdsButton;

        private SuperweaponUiDataRepository _dataRepository;
        private SuperweaponUiItem[] _superweaponItems;
        
        /// <summary>
        /// Write-only from outside, and both are executed without null checks, so they must be set
        /// before OnOkPressed or Close runs.
        /// </summary>
        public ICommand ProceedCommand { private get; set; }
        public ICommand ClearSuperweaponsCommand { private get; set; }

        /// <summary>
        /// Assigning a command initialises the ads button with it at once.
        /// </summary>
        public ICommand WatchAdsCommand
        {
            set => _watchAdsButton.Init(value);
        }

        [Inject]
        private void Init(SuperweaponUiDataRepository dataRepository, SuperweaponUiItem[] superweaponItems)
        {
            _superweaponItems = superweaponItems.AssertNotNull();
            _dataRepository = dataRepository.AssertNotNull();
        }

        [UsedImplicitly]
        public void OnOkPressed()
        {
            ProceedCommand.Execute();
        }

        public void InitWeaponsSelection(ICommand<WeaponType> selectSuperweaponCommand, Func<WeaponType, bool> availabilityChecker)
        {
            for (var i = 0; i < _superweaponItems.Length; i++)
            {
                // Passes the command's Execute method as the click callback, so clicking an item
                // executes the command with that item's weapon.
                _superweaponItems[i].InitialiseButton(selectSuperweaponCommand.Execute, availabilityChecker);
            }
        }

        public override void Close()
        {
            base.Close();
            ClearSuperweaponsCommand.Execute();
        }

        public void LoadSuperweaponUi(int id, WeaponType superweapon)
        {
            var superweaponData = _dataRepository.GetSuperweaponUiData(superweapon);
            // id indexes _superweaponUi directly and must be below its length.
            var slot = _superweaponUi[id];
            
            // Setting up the icon
            slot.IconImage.sprite = superweaponData.Sprite;
            // Undoes the Color.clear set by ClearSuperweaponSlot.
            slot.IconImage.color = Color.white;
            // Setting up the text
            slot.SetColor(Color.white);
            slot.SetText(superweaponData.Name.Localized(), superweaponData.Description.Localized());
        }
        
        public void ClearSuperweaponSlot(int id)
        {
            var slot = _superweaponUi[id];
            
            // Clearing up the icon
            slot.IconImage.sprite = null;
            slot.IconImage.color = Color.clear;
            // Clearing up the text
            slot.SetColor(_emptySlotColor);
            slot.SetText(string.Empty, string.Empty);
        }
        
        /// <summary>
        /// DummyWeapon counts as no choice. With both chosen, only the two chosen items stay on and
        /// interactable. With neither chosen, all items are toggled off and made interactable. With
        /// one chosen, all items become interactable and their toggles are left unchanged.
        /// </summary>
        public void UpdateToggles(WeaponType weapon1, WeaponType weapon2)
        {
            if (weapon1 != WeaponType.DummyWeapon && weapon2 != WeaponType.DummyWeapon)
            {
                for (var i = 0; i < _superweaponItems.Length; i++)
                {
                    _superweaponItems[i].DisableIfNotType(weapon1, weapon2);
                }
                return;
            }

            if (weapon1 == WeaponType.DummyWeapon && weapon2 == WeaponType.DummyWeapon)
            {
                for (var i = 0; i < _superweaponItems.Length; i++)
                {
                    _superweaponItems[i].ToggleOff();
                }

                return;
            }
            
            for (var i = 0; i < _superweaponItems.Length; i++)
            {
                _superweaponItems[i].Enable();
            }
        }
    }
}
