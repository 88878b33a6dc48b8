/*
 * Drives a simple ability through Unavailable, Ready and Cooldown. The starting state comes from
 * AbilityCommand.IsAvailable, and while Unavailable, OnCanExecuteChanged waits for the command to
 * become executable and then calls Next. In Ready, Next starts a Cooldown game action, executes
 * the command and moves to Cooldown. A subscription to the ability's Cooldown property calls Next
 * when that value becomes null, which returns the ability to Ready. Description maps each state to
 * a key or to the description given at construction.
 */
namespace Evdarel.Ability.State
{
    using System;
    using System.Collections.Generic;
    using Ralvevik.MVRP.Command;
    using Evdarel.Cooldowns;
    using Evdarel.GameActions;
    using JetBrains.Annotations;
    using UniRx;
    using UnityEngine;
    using Zenject;

    [UsedImplicitly]
    public sealed class DefaultAbilityStateMachine : AbilityStateMachine, IDisposable
    {
        private const string LOCKED = "14_locked";
        private const string READY = "14_ready";

        private readonly Dictionary<AbilityState, AbilityState> _transitions;
        private readonly string _cooldownDescription;
        private readonly IDisposable _cooldownSubscription;

        public DefaultAbilityStateMachine(string cooldownDescription, IAbility modifiedAbility, IAbilityCooldownFactory cooldownFactory) : base(
            modifiedAbility,
            cooldownFactory)
        {
            // Example: Ready maps to Cooldown and Cooldown maps back to Ready, so once unlocked
            // the ability alternates between the two.
            _transitions = new Dictionary<AbilityState, AbilityState>
            {
                [AbilityState.Unavailable] = AbilityState.Ready,
                [AbilityState.Ready] = AbilityState.Cooldown,
                [AbilityState.Cooldown] = AbilityState.Ready
            };

            _cooldownDescription = cooldownDescription;
            ModifiedAbility.State = AbilityCommand.IsAvailable ? AbilityState.Ready : AbilityState.Unavailable;

            // Only a locked ability needs to watch CanExecuteChanged; the handler removes itself
            // once it fires with the command executable.
            if (ModifiedAbility.State == AbilityState.Unavailable)
            {
                AbilityCommand.CanExecuteChanged += OnCanExecuteChanged;
            }

            _cooldownSubscription = ModifiedAbility.GetProperty<IGameAction>("Cooldown").Subscribe(OnCooldownChanged);
        }

        public override string Description
        {
            get
            {
                switch (State)
                {
                    case AbilityState.Unavailable:
                        return LOCKED;
                    case AbilityState.Ready:
                        return READY;
                    case AbilityState.Cooldown:
                        return _cooldownDescription;
                    default:
                        Utilities.Logging.BlindLog.Warning($"{State} is not served by {GetType().Name}");
                        return string.Empty;
                }
            }
        }

        public override void Next()
        {
            switch (State)
            {
                case AbilityState.Ready:
                    // Set while the state is still Ready, so OnCooldownChanged, which acts only in
                    // Cooldown on a null value, ignores this change.
                    var cooldown = CooldownFactory.Create(GameActionType.Cooldown);
                    ModifiedAbility.Cooldown = cooldown;
                    AbilityCommand.Execute();
                    // The jump leaves State unchanged, so the lookup uses Ready and yields
                    // Cooldown; when entered from Cooldown, it yields Ready.
                    goto case AbilityState.Unavailable;
                case AbilityState.Cooldown:
                    // A cooldown that is still set means the timer is running, so the call is
                    // ignored until OnCooldownChanged sees the value cleared.
                    if (ModifiedAbility.Cooldown != null)
                    {
                        return;
                    }

                    goto case AbilityState.Unavailable;
                case AbilityState.Unavailable:
                    ModifiedAbility.State = _transitions[State];
                    break;
                default:
                    Utilities.Logging.BlindLog.Warning($"{State} is not served by {GetType().Name}");
                    break;
            }
        }

        private void OnCanExecuteChanged(ICommand sender)
        {
            if (ModifiedAbility.State == AbilityState.Unavailable && sender.CanExecute())
            {
                AbilityCommand.CanExecuteChanged -= OnCanExecuteChanged;
                Next();
            }
        }

        private void OnCooldownChanged(IGameAction cooldown)
        {
            if (State == AbilityState.Cooldown && cooldown == null)
            {
                Next();
            }
        }

        public void Dispose()
        {
            _cooldownSubscription?.Dispose();
        }

        [UsedImplicitly]
        public sealed class Factory : PlaceholderFactory<string, IAbility, IAbilityCooldownFactory, DefaultAbilityStateMachine>
        {
        }
    }
}
