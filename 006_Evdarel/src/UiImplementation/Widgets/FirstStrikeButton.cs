/*
 * An ability button for the first-strike ability swaps between a lock icon and the ability icon by
 * ability state. Colors come from the palette once, on injection. InitImpl subscribes to the
 * cooldown's Progress property, so the icons are updated on every progress change as well as on
 * state changes.
 */
using Evdarel.Ability;
using Evdarel.Ability.State;
using Evdarel.ColorPalette;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Evdarel.UiImplementation.Widgets
{
    public sealed class FirstStrikeButton : AbilityButton
    {
        [SerializeField]
        private Image _lockIcon = null;
        [SerializeField]
        private Image _abilityIcon = null;
        [ColorId]
        [SerializeField]
        private string _activeColor = null;
        [ColorId]
        [SerializeField]
        private string _disabledColor = null;

        private Color _active;
        private Color _disabled;

        [Inject]
        private void Init(ColorPalettePreset palette)
        {
            _active = palette.GetColor(_activeColor);
            _disabled = palette.GetColor(_disabledColor);
        }
        
        protected override void OnStateChanged(AbilityState state)
        {
            switch (state)
            {
                case AbilityState.Ready:
                    _lockIcon.enabled = false;
                    _abilityIcon.enabled = true;
                    _abilityIcon.color = _active;
                    break;
                case AbilityState.Cooldown:
                    // During cooldown the lock shows only when the cooldown has a positive
                    // duration; otherwise the ability icon stays visible in the disabled color.
                    _lockIcon.enabled = Ability.Cooldown.Duration > 0f;
                    _abilityIcon.enabled = !_lockIcon.enabled;
                    _abilityIcon.color = _disabled;
                    break;
            }
        }

        protected override void InitImpl()
        {
            // Each Progress change re-runs the state handler with the ability's current state; the
            // subscription is added to the base's Subscriptions.
            Ability.Cooldown.GetProperty<float>("Progress").Subscribe(_ => OnStateChanged(Ability.State)).AddTo(Subscriptions);
        }

        protected override void UpdateAvailabilityImpl(bool isAvailable)
        {
            // Rebinds the cooldown through the base helper, whatever isAvailable is.
            BindCooldown();
        }
    }
}
