/*
 * An ability button for a superweapon shows a lock icon while the weapon is unavailable and a
 * status icon that depends on the ability state and the weapon type. Colors come from the palette
 * on injection, and the icons come from the injected repository. UpdateAvailabilityImpl and
 * OnStateChanged each call the base method first, then set the lock, the status icon and
 * Interactable.
 */
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.MVRP.Storage;
using Evdarel.Ability;
using Evdarel.Ability.State;
using Evdarel.ColorPalette;
using Evdarel.Rockets;
using Evdarel.Superweapons;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Evdarel.UiImplementation.Widgets
{
    public class SuperweaponButton : AbilityButton
    {
        [SerializeField]
        private Image _lockIcon = null;
        [SerializeField]
        private Image _statusIcon = null;
        [SerializeField, ColorId]
        private string _activeColorId = null;
        [SerializeField, ColorId]
        private string _inactiveColorId = null;

        private SuperweaponIconsRepository _iconsRepository = null;

        private Color _activeColor;
        private Color _inactiveColor;

        /// <summary>
        /// A cast from the ability command; it throws if the command is not a SuperweaponAbility.
        /// </summary>
        private WeaponType WeaponType => ((SuperweaponAbility)Ability.AbilityCommand).Superweapon;

        [Inject]
        private void Init(SuperweaponIconsRepository iconsRepository, ColorPalettePreset colorPalettePreset)
        {
            _activeColor = colorPalettePreset.GetColor(_activeColorId);
            _inactiveColor = colorPalettePreset.GetColor(_inactiveColorId);
            _iconsRepository = iconsRepository.AssertNotNull(nameof(Init));
        }
        
        protected override void UpdateAvailabilityImpl(bool isAvailable)
        {
            base.UpdateAvailabilityImpl(isAvailable);
            _lockIcon.enabled = !isAvailable;
            if (isAvailable)
                OnStateChanged(Ability.State);
            else
            {
                // While unavailable, the empty icon in the inactive color is shown, whatever the
                // state.
                _statusIcon.sprite = _iconsRepository.EmptyIcon;
                _statusIcon.color = _inactiveColor;
            }
        }

        protected override void OnStateChanged(AbilityState state)
        {
            base.OnStateChanged(state);
            switch (state)
            {
                case AbilityState.Researched:
                    Interactable = true;                        
                    _statusIcon.sprite = _iconsRepository.GetPlusIcon(WeaponType);
                    _statusIcon.color = _activeColor;
                    break;                    
                // Building keeps the plus icon but makes the button non-interactable; the icon
                // color stays as it was.
                case AbilityState.Building:
                    Interactable = false;                        
                    _statusIcon.sprite = _iconsRepository.GetPlusIcon(WeaponType);
                    break;                    
                case AbilityState.Ready:
                    Interactable = true;                        
                    _statusIcon.sprite = _iconsRepository.GetReadyIcon(WeaponType);
                    _statusIcon.color = _activeColor;
                    break;                    
                // Active only turns off interaction and leaves the status icon unchanged; states
                // not listed get only the base handling.
                case AbilityState.Active:
                    Interactable = false;
                    break;                    
            }
        }
    }
}
