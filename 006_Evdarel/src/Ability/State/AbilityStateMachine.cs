/*
 * Base for ability state machines: it holds the ability being changed and the cooldown factory,
 * both required to be non-null, and leaves Next and Description to subclasses. AbilityModel.Use
 * calls Next. AbilityCommand and State read through to the ability on each access, so they reflect
 * its current values.
 */
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.Cooldowns;
using Evdarel.GameActions;

namespace Evdarel.Ability.State
{
    public abstract class AbilityStateMachine : IAbilityStateMachine
    {
        protected AbilityStateMachine(IAbility modifiedAbility, IAbilityCooldownFactory cooldownFactory)
        {
            ModifiedAbility = modifiedAbility.AssertNotNull(nameof(modifiedAbility));
            CooldownFactory = cooldownFactory.AssertNotNull(nameof(cooldownFactory));
        }

        public abstract void Next();

        public abstract string Description { get; }

        protected readonly IAbility ModifiedAbility;
        protected readonly IAbilityCooldownFactory CooldownFactory;

        protected IGlobeActionCommand AbilityCommand
        {
            get { return ModifiedAbility.AbilityCommand; }
        }

        protected AbilityState State
        {
            get { return ModifiedAbility.State; }
        }
    }
}
