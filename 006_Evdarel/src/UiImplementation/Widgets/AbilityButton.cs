/*
 * Binds a button, a progress bar and a description text to one ability. Clicking uses the ability,
 * availability changes toggle interactivity, and each ability state change rebinds the cooldown
 * display. Init must run before anything else: it stores the ability, hooks the command event and
 * the state observable, then calls InitImpl and UpdateAvailability in that order. Cooldown
 * bindings live in their own disposable group, so they can be dropped on each state change without
 * touching the long-lived subscriptions.
 */
using System;
using Evdarel.Ability;
using Evdarel.Ability.State;
using Evdarel.GameActions;
using Evdarel.Localization;
using Ralvevik.MVRP.Command;
using I2.Loc;
using JetBrains.Annotations;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Evdarel.UiImplementation.Widgets
{
    public class AbilityButton : MonoBehaviour, IDisposable
    {
        [SerializeField] private Button _button;
        [SerializeField] private Image _progressBar;
        [SerializeField] private TMP_Text _description;

        /// <summary>
        /// Holds only the current cooldown's progress and state subscriptions; it is cleared on
        /// every rebind.
        /// </summary>
        private CompositeDisposable _cooldownSubscription;

        protected CompositeDisposable Subscriptions { get; private set; }

        protected IAbility Ability { get; private set; }


        protected bool Interactable
        {
            set => _button.interactable = value;
        }

        public void Init(IAbility ability)
        {
            Ability = ability;
            _button.onClick.AddListener(Execute);
            ability.AbilityCommand.CanExecuteChanged += UpdateAvailability;

            Subscriptions = new CompositeDisposable();
            _cooldownSubscription = new CompositeDisposable();

            // For each state value the subclass hook runs first, then the cooldown display is
            // rebound to whatever Cooldown the ability now reports.
            ability.GetProperty<AbilityState>("State")
                   .Subscribe(state =>
                              {
                                  OnStateChanged(state);
                                  BindCooldown();
                              })
                   .AddTo(Subscriptions);

            InitImpl();
            // Called once directly so the button and text show the current availability before the
            // command raises its first change.
            UpdateAvailability(Ability.AbilityCommand);
        }

        private void Execute()
        {
            Ability?.Use();
        }

        private void UpdateAvailability(ICommand command)
        {
            Interactable = Ability.AbilityCommand.IsAvailable;
            _description.text = Ability.StateMachine.Description.Localized();
            UpdateAvailabilityImpl(Ability.AbilityCommand.IsAvailable);
        }

        protected virtual void UpdateAvailabilityImpl(bool isAvailable)
        {
        }

        protected virtual void OnStateChanged(AbilityState state)
        {
        }

        protected virtual void InitImpl()
        {
        }

        protected void BindCooldown()
        {
            _cooldownSubscription.Clear();
            // A missing cooldown counts as progress 1, so the bar is hidden; a progress of 0.3
            // shows it.
            _progressBar.gameObject.SetActive((Ability.Cooldown?.Progress ?? 1) < 1);
            _description.text = Ability.StateMachine.Description.Localized();

            if (Ability.Cooldown != null)
            {
                // While a cooldown exists, the button stays disabled until that cooldown's state
                // reaches Completed, whatever UpdateAvailability set before.
                Interactable = false;

                Ability.Cooldown.GetProperty<float>("Progress")
                       .Subscribe(UpdateCooldownProgress)
                       .AddTo(_cooldownSubscription);
                Ability.Cooldown.GetProperty<GameActionState>("State")
                       .Where(state => state == GameActionState.Completed)
                       .Subscribe(_ => Interactable = true)
                       .AddTo(_cooldownSubscription);
            }
        }

        private void UpdateCooldownProgress(float progress)
        {
            // Example: progress 0.4 shows a bar filled to 40%; reaching 1 hides it.
            _progressBar.gameObject.SetActive(progress < 1);
            _progressBar.fillAmount = progress;
            _description.text = Ability.StateMachine.Description.Localized();
        }

        private void OnLocalizationChanged()
        {
            // The localization event is hooked in Awake, so it can fire before Init has assigned
            // an ability.
            if (Ability != null)
            {
                _description.text = Ability.StateMachine.Description.Localized();
            }
        }
        
        private void Awake()
        {
            LocalizationManager.OnLocalizeEvent += OnLocalizationChanged;
        }
        
        private void OnDestroy()
        {
            LocalizationManager.OnLocalizeEvent -= OnLocalizationChanged;
            Dispose();
        }

        public void Dispose()
        {
            if (Ability != null)
            {
                // Releases the command event and both subscription groups; OnDestroy also runs
                // this.
                Ability.AbilityCommand.CanExecuteChanged -= UpdateAvailability;
            }
            Subscriptions?.Dispose();
            _cooldownSubscription?.Dispose();
        }
    }
}
