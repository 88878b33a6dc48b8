/*
 * Decision policy for a bot. Most Pick methods receive the bot and a candidate list and return one
 * chosen perception. GetPriorities gives the order in which action types are considered.
 */
using System.Collections.Generic;
using Evdarel.Bots.Actions;
using Evdarel.GameActions;

namespace Evdarel.Bots.Strategies
{
    public interface IBotStrategy
    {
        /// <summary>
        /// Takes both an early-game progress value and an overall one, while PickBestAttack takes
        /// only the overall value.
        /// </summary>
        IAggressiveActionValuePerception GetOpportunity(IBot self,
                                                        List<IAggressiveActionValuePerception> actions, float earlyGameProgress, float gameProgress);

        IReadOnlyList<GameActionType> GetPriorities(IBot self);

        IAggressiveActionValuePerception PickBestAttack(IBot self, List<IAggressiveActionValuePerception> actions, float gameProgress);

        /// <summary>
        /// Takes a rocket count instead of a candidate list.
        /// </summary>
        IActionValuePerception PickDeconstruction(IBot self, int rocketCountToLevel);

        IActionValuePerception PickDefense(IBot self, List<IActionValuePerception> actions);

        IActionValuePerception PickConstruction(IBot self, List<IActionValuePerception> actions);

        IActionValuePerception PickExpansion(IBot self, List<IActionValuePerception> actions);

        IActionValuePerception PickResearch(IBot self, List<IActionValuePerception> actions);
    }
}
