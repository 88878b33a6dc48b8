/*
 * Extends the superweapon state machine with an Active state that lasts while a launched game
 * action runs. Next keeps the base progression, but once weapon input is completed in Ready it
 * clears _gameActionFinished and advances. Active is left only after OnActionFinished has set that
 * flag. OnAbilityUsed subscribes to the action's State property, and OnActionFinished reacts to
 * Completed by calling Next and to Cancelled by rolling back to Researched. Losing the capital
 * while Active also disposes that subscription and rolls back to Researched.
 */
namespace Evdarel.Ability.State
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Evdarel.Cooldowns;
    using Evdarel.Rockets;
    using Evdarel.Rockets.Offenders;
    using Evdarel.Superweapons;
    using JetBrains.Annotations;
    using UniRx;
    using Zenject;

    [UsedImplicitly]
    public sealed partial class AirplaneStateMachine : DefaultSuperweaponStateMachine
    {
        private readonly Dictionary<AbilityState, AbilityState> _transitions;
        private IDisposable _weaponAction;
        private bool _gameActionFinished;

        /// <summary>
        /// Active is checked before the base getter, whose switch has no Active case and would log
        /// a warning and return an empty string.
        /// </summary>
        public override string Description
        {
            get
            {
                if (State == AbilityState.Active)
                {
                    return "active";
                }

                return base.Description;
            }
        }

        public override void Next()
        {
            if (!CapitalPresent)
            {
                return;
            }

            switch (State)
            {
                case AbilityState.Unavailable when IsResearched:
                    ModifiedAbility.State = AbilityState.Researched;
                    break;
                case AbilityState.Unavailable:
                case AbilityState.Researching:
                    ModifiedAbility.State = _transitions[State];
                    break;
                case AbilityState.Researched:
                    var cooldown = CooldownFactory.Create(GameActions.GameActionType.Construct);
                    ModifiedAbility.Cooldown = cooldown;
                    // goto case Researching reuses the _transitions lookup keyed by the current
                    // State, so this advances from Researched, not from Researching.
                    goto case AbilityState.Researching;
                case AbilityState.Building:
                    if (ModifiedAbility.Cooldown != null)
                    {
                        return;
                    }

                    AbilityInputCompleted = false;
                    goto case AbilityState.Researching;
                case AbilityState.Ready:
                    if (!AbilityInputCompleted)
                    {
                        AbilityCommand.Execute();
                        return;
                    }

                    // Reset before leaving Ready so that a flag left true by an earlier launch
                    // cannot let Active end at once.
                    _gameActionFinished = false;
                    goto case AbilityState.Researching;
                case AbilityState.Active:
                    if (!_gameActionFinished)
                    {
                        return;
                    }

                    AbilityInputCompleted = false;
                    goto case AbilityState.Researching;
                default:
                    Utilities.Logging.BlindLog.Warning($"{State} is not served by {GetType().Name}");
                    break;
            }
        }

        private void OnAbilityUsed([NotNull] GameActions.IGameAction action)
        {
            // Only terminal states pass the filter, and OnActionFinished disposes this
            // subscription on the first one it receives.
            _weaponAction = action.GetProperty<GameActions.GameActionState>("State")
                .Where(s => s == GameActions.GameActionState.Completed || s == GameActions.GameActionState.Cancelled)
                .Subscribe(OnActionFinished);
        }

        private void OnActionFinished(GameActions.GameActionState gameActionState)
        {
            _gameActionFinished = true;
            _weaponAction?.Dispose();

            // A completed action in Active advances through Next, which passes the
            // _gameActionFinished check just set; a cancelled one skips the rest of the cycle and
            // returns to Researched.
            if (State == AbilityState.Active && gameActionState == GameActions.GameActionState.Completed)
            {
                Next();
            }

            if (State == AbilityState.Active && gameActionState == GameActions.GameActionState.Cancelled)
            {
                ModifiedAbility.State = AbilityState.Researched;
            }
        }

        /// <summary>
        /// The base OnCapitalChanged rolls back only Researching, Building and Ready, so Active is
        /// handled in this hook, which the base calls after its own rollback.
        /// </summary>
        protected override void OnCapitalChangedImpl()
        {
            if (!CapitalPresent)
            {
                if (ModifiedAbility.State == AbilityState.Active)
                {
                    _weaponAction?.Dispose();
                    ModifiedAbility.State = AbilityState.Researched;
                }
            }
        }

        protected override void DisposeImpl()
        {
            base.DisposeImpl();
            _weaponAction?.Dispose();
            Controller.Used -= OnAbilityUsed;
        }

        [UsedImplicitly]
        public sealed class Factory : PlaceholderFactory<IAbility, ISuperweaponController, IAbilityCooldownFactory, string, WeaponType, AirplaneStateMachine>
        {
        }
    }
}
