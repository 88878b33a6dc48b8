/*
 * Builds the airplane superweapon's state machine. The base constructor takes the ability,
 * controller, cooldown factory, research name and storages. This constructor then sets the
 * transition table and listens for the controller's Used event.
 */
namespace Evdarel.Ability.State
{
    using System.Collections.Generic;
    using Ralvevik.MVRP.Storage;
    using Evdarel.Cooldowns;
    using Evdarel.Research;
    using Evdarel.Rockets;
    using Evdarel.Superpowers;
    using Evdarel.Superweapons;

    public sealed partial class AirplaneStateMachine
    {
        /// <summary>
        /// After use the weapon stays Active while its plane flies, then has to be built again.
        /// </summary>
        public AirplaneStateMachine(IAbility modifiedAbility, ISuperweaponController controller,
            IAbilityCooldownFactory cooldownFactory, string researchName, WeaponType weapon,
            IEntitiesStorage<IResearchJob> researchJobsStorage, IEntitiesStorage<ISuperpower> superpowersStorage)
            : base(modifiedAbility, controller, cooldownFactory, researchName, researchJobsStorage, superpowersStorage)
        {
            // Each key is the current state and its value is the one state after it. Active closes
            // the loop by going to Researched instead of Unavailable, so the research stays done.
            _transitions = new Dictionary<AbilityState, AbilityState>
            {
                [AbilityState.Unavailable] = AbilityState.Researching,
                [AbilityState.Researching] = AbilityState.Researched,
                [AbilityState.Researched] = AbilityState.Building,
                [AbilityState.Building] = AbilityState.Ready,
                [AbilityState.Ready] = AbilityState.Active,
                [AbilityState.Active] = AbilityState.Researched
            };
            // Attached only after _transitions is filled, so a use reported from here on meets a
            // complete table.
            Controller.Used += OnAbilityUsed;
        }
    }
}
