/*
 * A single clickable superweapon entry. InitialiseButton stores the click callback and
 * availability check and applies availability at once. OnEnable reapplies availability on later
 * enables, but only after initialisation, because the checker is unset before then.
 * DisableIfNotType, Enable and ToggleOff let the selection window drive the toggle and
 * interactability.
 */
using System;
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.Localization;
using Evdarel.Rockets;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;

namespace Evdarel.UiImplementation.Windows
{
    public class SuperweaponUiItem: MonoBehaviour, IPointerClickHandler
    {
        [SerializeField] 
        private WeaponType _weapon;
        [SerializeField] 
        private CanvasGroup _canvasGroup;
        [SerializeField, Range(0,1)] 
        private float _disabledAlpha;
        [SerializeField] 
        private Image _image;
        [SerializeField]
        private Toggle _toggle;
        
        private Action<WeaponType> _onClick;
        private SuperweaponUiDataRepository _dataRepository;
        private Func<WeaponType, bool> _availabilityChecker;
        private bool _initialised;
        
        private void OnEnable()
        {
            if (_initialised)
            {
                UpdateAvailability();
            }
        }

        [Inject]
        private void Init(SuperweaponUiDataRepository dataRepository)
        {
            _dataRepository = dataRepository.AssertNotNull();
        }

        public void InitialiseButton(Action<WeaponType> onClick, Func<WeaponType, bool> availabilityChecker)
        {
            _initialised = true;
            _onClick = onClick;
            _availabilityChecker = availabilityChecker;
            UpdateAvailability();
        }

        private void UpdateAvailability()
        {
            var available = _availabilityChecker.Invoke(_weapon);            
            var superweaponData = _dataRepository.GetSuperweaponUiData(_weapon);

            _image.sprite = available ? superweaponData.Sprite : superweaponData.SpriteLocked;
            // For example, with _disabledAlpha at 0.3 a locked item is drawn at 30% opacity.
            _canvasGroup.alpha = available ? 1 : _disabledAlpha;
            // Unavailable items stop blocking raycasts, so pointer clicks no longer land on them.
            _canvasGroup.blocksRaycasts = available;
        }

        public void DisableIfNotType(WeaponType weapon1, WeaponType weapon2)
        {
            var isInteractable = _weapon == weapon1 || _weapon == weapon2;
            _toggle.isOn = isInteractable;
            _canvasGroup.interactable = isInteractable;
        }

        public void Enable()
        {
            _canvasGroup.interactable = true;
        }

        public void ToggleOff()
        {
            _canvasGroup.interactable = true;
            _toggle.isOn = false;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // _onClick is unset until InitialiseButton runs.
            _onClick.Invoke(_weapon);
        }
    }
}
