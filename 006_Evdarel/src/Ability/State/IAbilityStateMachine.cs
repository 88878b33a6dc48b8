/*
 * Exposes a text description of an ability state machine and a parameterless Next step.
 */
namespace Evdarel.Ability.State
{
	public interface IAbilityStateMachine
	{
		string Description { get; }

		void Next();
	}
}
