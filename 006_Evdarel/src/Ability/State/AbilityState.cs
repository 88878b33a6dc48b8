/*
 * Names the seven ability states, fixed to integer values 0 through 6.
 */
namespace Evdarel.Ability.State
{
	public enum AbilityState
	{
		Unavailable = 0,
		Researching = 1,
		Researched = 2,
		Building = 3,
		Ready = 4,
		Active = 5,
		Cooldown = 6
	}
}
