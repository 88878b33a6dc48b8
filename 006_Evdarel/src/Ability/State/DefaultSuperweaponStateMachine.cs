/*
 * Runs a superweapon ability through research, construction and use, gated on the owner having a
 * capital. Next advances by State. A research job's action is stored as the ability's Cooldown,
 * and finished research is read from a bool flag on the effects blackboard keyed by the research
 * name. Leaving Researched starts a Construct game action, and Ready executes AbilityCommand until
 * weapon use is reported. Handlers for new research jobs, blackboard changes, cooldown changes,
 * weapon use and command availability call Next only when their condition holds, and Dispose
 * detaches them. Losing the capital rolls progress back, with OnCapitalChangedImpl and DisposeImpl
 * as hooks for subclasses.
 */
namespace Evdarel.Ability.State
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Ralvevik.MVRP.Command;
    using Ralvevik.MVRP.Storage;
    using Evdarel.Cooldowns;
    using Evdarel.GameActions;
    using Evdarel.Nations;
    using Evdarel.Research;
    using Evdarel.Research.Effects;
    using Evdarel.Superpowers;
    using Evdarel.Superweapons;
    using JetBrains.Annotations;
    using UniRx;
    using Zenject;

    [UsedImplicitly]
    public partial class DefaultSuperweaponStateMachine : AbilityStateMachine, IDisposable
    {
        private const string UNRESEARCHED = "14_SW_unresearched";
        private const string RESEARCHING = "14_researching";
        private const string CAN_BE_BUILT = "14_SW_ReadyBuild";
        private const string READY = "14_ready";
        private const string BUILDING = "14_building";
        private const string LOCKED = "14_locked";

        private readonly IDisposable _cooldownSubscription;
        private readonly IDisposable _capitalSubscription;
        private readonly IEntitiesStorage<IResearchJob> _researchJobsStorage;
        private readonly string _researchName;
        private readonly EffectsBlackboard _powerEffects;
        private readonly Dictionary<AbilityState, AbilityState> _transitions;

        protected ISuperweaponController Controller { get; }

        /// <summary>
        /// Set by OnWeaponUsed and cleared when Building completes; it decides whether Ready
        /// executes the command or advances.
        /// </summary>
        protected bool AbilityInputCompleted { get; set; }

        /// <summary>
        /// True once the effects blackboard holds a true flag under the research name.
        /// </summary>
        protected bool IsResearched => _powerEffects.Get<bool>(_researchName);

        protected bool CapitalPresent { get; private set; }

        public override string Description
        {
            get
            {
                // A missing capital overrides every state with the locked key.
                if (!CapitalPresent)
                {
                    return LOCKED;
                }

                switch (State)
                {
                    case AbilityState.Unavailable:
                        return UNRESEARCHED;
                    case AbilityState.Researching:
                        return RESEARCHING;
                    case AbilityState.Researched:
                        return CAN_BE_BUILT;
                    case AbilityState.Building:
                        return BUILDING;
                    case AbilityState.Ready:
                        return READY;
                    default:
                        Utilities.Logging.BlindLog.Warning($"{State} is not served by {GetType().Name}");
                        return string.Empty;
                }
            }
        }

        public override void Next()
        {
            // Without a capital no transition happens; OnCapitalChanged rolls the state back
            // instead.
            if (!CapitalPresent)
            {
                return;
            }

            switch (State)
            {
                // An already-set research flag skips the research step and goes straight to
                // Researched.
                case AbilityState.Unavailable when IsResearched:
                    ModifiedAbility.State = AbilityState.Researched;
                    break;
                case AbilityState.Unavailable:
                case AbilityState.Researching:
                    ModifiedAbility.State = _transitions[State];
                    break;
                case AbilityState.Researched:
                    // The Construct action is the build timer; while the state is Building,
                    // OnCooldownChanged calls Next again once the timer is cleared.
                    var cooldown = CooldownFactory.Create(GameActionType.Construct);
                    ModifiedAbility.Cooldown = cooldown;
                    // goto case Researching reuses the _transitions lookup for the current State;
                    // it does not switch to Researching.
                    goto case AbilityState.Researching;
                case AbilityState.Building:

                    if (ModifiedAbility.Cooldown != null)
                    {
                        return;
                    }
                    // Cleared so the Ready step waits for a new weapon use.
                    AbilityInputCompleted = false;
                    goto case AbilityState.Researching;
                case AbilityState.Ready:
                    // Until OnWeaponUsed reports a use by this owner, Next only executes the
                    // command and stays in Ready; OnWeaponUsed then sets the flag and calls Next,
                    // which advances.
                    if (!AbilityInputCompleted)
                    {
                        AbilityCommand.Execute();
                        return;
                    }

                    goto case AbilityState.Researching;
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

        private void OnBlackboardChanged(EffectsBlackboard blackboard)
        {
            if (State == AbilityState.Researching && blackboard.Get<bool>(_researchName))
            {
                Next();
            }
        }

        private void OnCooldownChanged(IGameAction cooldown)
        {
            if (cooldown == null && State == AbilityState.Building)
            {
                Next();
            }
        }

        private void OnWeaponUsed(IGameAction action)
        {
            if (State == AbilityState.Ready && action.Owner == ModifiedAbility.Owner)
            {
                AbilityInputCompleted = true;
                Next();
            }
        }

        private void OnResearchAdded(IResearchJob research)
        {
            // Jobs match by owner and by research name compared without regard to letter case, so
            // names that differ only in case still match.
            if (research.SuperpowerId == ModifiedAbility.Owner && string.Compare(research.ResearchName, _researchName, StringComparison.OrdinalIgnoreCase) == 0)
            {
                ModifiedAbility.Cooldown = research.Action;
                Next();
            }
        }

        private void OnCapitalChanged(INation nation)
        {
            CapitalPresent = nation != null;

            // When the capital is lost, research in progress is cancelled back to Unavailable and
            // a building or ready weapon drops back to Researched; Unavailable and Researched are
            // left as they are.
            if (!CapitalPresent)
            {
                if (State == AbilityState.Researching)
                {
                    InterruptResearch();
                }
                else if (State == AbilityState.Building || State == AbilityState.Ready)
                {
                    UndoWeaponConstruction();
                }
            }

            // The subclass hook runs after the base rollback and before command availability is
            // re-announced, so the notification follows the final state.
            OnCapitalChangedImpl();
            ModifiedAbility.AbilityCommand.NotifyCanExecuteChanged();
        }

        protected virtual void OnCapitalChangedImpl()
        {
        }

        private void InterruptResearch()
        {
            var job = _researchJobsStorage.FirstOrDefault(r => r.SuperpowerId == ModifiedAbility.Owner && string.Compare(r.ResearchName, _researchName, StringComparison.OrdinalIgnoreCase) == 0);
            // Progress is zeroed before Interrupt and the job is then disposed; if no job matches,
            // only the state is reset.
            if (job != null)
            {
                job.Action.Progress = 0;
                job.Action.Interrupt();
                job.Dispose();
            }
            ModifiedAbility.State = AbilityState.Unavailable;
        }

        private void UndoWeaponConstruction()
        {
            // Only Building has a running construction action to cancel, because Next leaves
            // Building for Ready only after that Cooldown was cleared.
            if (State == AbilityState.Building)
            {
                ModifiedAbility.Cooldown.Progress = 0f;
                ModifiedAbility.Cooldown.Interrupt();
            }

            ModifiedAbility.State = AbilityState.Researched;
        }

        public void Dispose()
        {
            _cooldownSubscription?.Dispose();
            _capitalSubscription?.Dispose();
            Controller.Used -= OnWeaponUsed;
            AbilityCommand.CanExecuteChanged -= OnCanExecuteChanged;
            _researchJobsStorage.Added -= OnResearchAdded;
            _powerEffects.ValueModified -= OnBlackboardChanged;
            // Subclass cleanup runs last, after the base handlers are detached.
            DisposeImpl();
        }

        protected virtual void DisposeImpl()
        {
        }

        [UsedImplicitly]
        public sealed class Factory : PlaceholderFactory<IAbility, ISuperweaponController, IAbilityCooldownFactory, string, DefaultSuperweaponStateMachine>
        {
        }
    }
}
