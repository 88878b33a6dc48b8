/*
 * Bot value perception of a game action: its action type, its origin nation, and Perform to carry
 * it out.
 */
using Evdarel.Bots.Perception;
using Evdarel.GameActions;
using Evdarel.Nations;

namespace Evdarel.Bots.Actions
{
	public interface IActionValuePerception : IValuePerception
	{
		GameActionType Type { get; }
		INation Origin { get; }

		void Perform();
	}
}
