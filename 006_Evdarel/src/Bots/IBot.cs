/*
 * Bot contract that joins memory and perception with its superpower, strategy, personality and
 * superweapon action source, plus a check whether it would agree to a treaty with another
 * superpower.
 */
using Evdarel.Bots.Personalities;
using Evdarel.Bots.Strategies;
using Evdarel.Bots.Perception;
using Evdarel.Bots.Superweapons;
using Evdarel.Superpowers;

namespace Evdarel.Bots
{
	public interface IBot : IBotMemory, IBotPerception
	{
		ISuperpower Superpower { get; }

		IBotStrategy Strategy { get; }
		IBotPersonality Personality { get; }
		ISuperweaponActionsProvider SuperweaponActionsProvider { get; }

		bool WouldAgreeToTreaty(ISuperpower other);
	}
}
