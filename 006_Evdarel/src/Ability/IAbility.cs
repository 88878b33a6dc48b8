/*
 * Describes an ability model with an integer owner, a cooldown game action, a state machine, a
 * current AbilityState and a globe command, and Use to trigger it.
 */
using Ralvevik.MVRP.Attributes;
using Ralvevik.MVRP.Model;
using Evdarel.Ability.State;
using Evdarel.GameActions;

namespace Evdarel.Ability
{
	public interface IAbility : ISerializableModel
	{
		int Owner { get; }

		[DoNotInit]
		IGameAction Cooldown { get; set; }

		[PutToStub]
		[DoNotInit]
		IAbilityStateMachine StateMachine { get; set; }

		[DoNotInit]
		AbilityState State { get; set; }

		[PutToStub]
		[DoNotInit]
		IGlobeActionCommand AbilityCommand { get; set; }

		void Use();
	}
}
