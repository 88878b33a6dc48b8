/*
 * Constructor of the default superweapon state machine. It checks and stores its dependencies and
 * finds the effects of the superpower that owns the ability. It then fills the transition table
 * and subscribes to the capital, the ability's cooldown, weapon use, new research jobs, effect
 * changes and the command's executability. Last, it runs the executability handler once.
 */
namespace Evdarel.Ability.State
{
    using System.Collections.Generic;
    using Ralvevik.BlindUtilities.DebugUtilities;
    using Ralvevik.MVRP.Storage;
    using Evdarel.Cooldowns;
    using Evdarel.GameActions;
    using Evdarel.Nations;
    using Evdarel.Research;
    using Evdarel.Superpowers;
    using Evdarel.Superweapons;
    using UniRx;

    public partial class DefaultSuperweaponStateMachine
    {
        /// <summary>
        /// A used weapon has to be built again, so Ready leads back to Researched.
        /// </summary>
        public DefaultSuperweaponStateMachine(IAbility modifiedAbility, ISuperweaponController controller,
            IAbilityCooldownFactory cooldownFactory, string researchName,
            IEntitiesStorage<IResearchJob> researchJobsStorage, IEntitiesStorage<ISuperpower> superpowersStorage)
            : base(modifiedAbility, cooldownFactory)
        {
            // AssertNotNull passes each argument through, so every dependency is checked before it
            // is stored.
            Controller = controller.AssertNotNull();
            _researchName = researchName.AssertNotNull();
            _researchJobsStorage = researchJobsStorage.AssertNotNull();
            // The ability's Owner is matched against each superpower's id. A match must exist,
            // because power is dereferenced on the next line.
            var power = superpowersStorage.AssertNotNull().FirstOrDefault(s => s.StaticData.SuperpowerId == modifiedAbility.Owner);
            _powerEffects = power.Effects;
            // No state maps back to Unavailable; it is only a starting key, so a machine goes
            // through research at most once.
            _transitions = new Dictionary<AbilityState, AbilityState>
            {
                [AbilityState.Unavailable] = AbilityState.Researching,
                [AbilityState.Researching] = AbilityState.Researched,
                [AbilityState.Researched] = AbilityState.Building,
                [AbilityState.Building] = AbilityState.Ready,
                [AbilityState.Ready] = AbilityState.Researched
            };

            // Both stream subscriptions are kept in fields so they can be disposed later. The
            // plain events below are attached with += and need a matching -=.
            _capitalSubscription = power.GetProperty<INation>(nameof(ISuperpower.Capital)).Subscribe(OnCapitalChanged);
            _cooldownSubscription = ModifiedAbility.GetProperty<IGameAction>(nameof(IAbility.Cooldown)).Subscribe(OnCooldownChanged);
            Controller.Used += OnWeaponUsed;
            _researchJobsStorage.Added += OnResearchAdded;
            _powerEffects.ValueModified += OnBlackboardChanged;
            // Attached after every field is set, because the explicit call below runs the same
            // handler at once.
            AbilityCommand.CanExecuteChanged += OnCanExecuteChanged;
            // A weapon researched before the match (bonus research) is buildable at once.
            OnCanExecuteChanged(AbilityCommand);
        }
    }
}
