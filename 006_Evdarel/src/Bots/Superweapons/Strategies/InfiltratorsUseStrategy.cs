/*
 * Proposes infiltration for each nation in the bot's perception map whose value reaches
 * MIN_VALUE_THRESHOLD, aiming at the transform position of the globe tile with that nation's id
 * and starting from the bot's capital. Unlike the aggressive strategies it keeps no lookups and
 * makes no self-harm check.
 */
using System.Collections.Generic;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.MVRP.Command;
using Evdarel.Bots.Actions;
using Evdarel.Bots.Perception;
using Evdarel.Globe;
using Evdarel.GameActions;
using Evdarel.Rockets;
using JetBrains.Annotations;
using UnityEngine;

namespace Evdarel.Bots.Superweapons.Strategies
{
    [UsedImplicitly]
    public sealed class InfiltratorsUseStrategy : IExpansiveSuperweaponUseStrategy
    {
        public WeaponType Weapon => WeaponType.Infiltrators;

        private const float MIN_VALUE_THRESHOLD = 15;

        private readonly IGlobeInfo _globeInfo;

        public InfiltratorsUseStrategy(IGlobeInfo globeInfo)
        {
            _globeInfo = globeInfo.AssertNotNull();
        }

        public void Evaluate(IBot bot, ICommand<Vector3> useCommand, IList<IActionValuePerception> possibleActions)
        {
            foreach ((int nationId, INationValuePerception perception) in bot.NationsPerception)
            {
                float value = perception.Overall;

                // Nations with zero SelfAdjacency get a 5-point bonus; e.g. overall 11 becomes 16
                // and passes the threshold of 15, while 11 with nonzero adjacency is dropped.
                if (perception.SelfAdjacency == 0)
                {
                    value += 5;
                }

                if (value < MIN_VALUE_THRESHOLD)
                {
                    continue;
                }

                // The same value fills the defense, offense and production slots, and the action
                // is tagged as expansion.
                var action = new PossibleInfiltration(value, value, value, bot.Superpower.Capital, GameActionType.Expand, useCommand,
                    _globeInfo.Tiles[nationId].Transform.position);

                possibleActions.Add(action);
            }
        }

        /// <summary>
        /// Carries the command and target position so the chosen action can fire the superweapon at
        /// that point.
        /// </summary>
        private class PossibleInfiltration : BotPossibleAction<Vector3>
        {
            public override ICommand<Vector3> UnderlyingCommand { get; }
            public override Vector3 CommandParam { get; }

            public PossibleInfiltration(float defense, float offense, float production, Nations.INation origin, GameActionType type,
                ICommand<Vector3> command, Vector3 target) : base(defense, offense, production, origin, type)
            {
                UnderlyingCommand = command;
                CommandParam = target;
            }
        }
    }
}
