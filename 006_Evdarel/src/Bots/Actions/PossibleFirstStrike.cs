/*
 * Bot action option for a first strike. It wraps an attack command with its Vector3 payload,
 * records how many rockets are used, and is scored only on offense.
 */
using Ralvevik.MVRP.Command;
using Evdarel.GameActions;
using Evdarel.Nations;
using UnityEngine;

namespace Evdarel.Bots.Actions
{
    public class PossibleFirstStrike : BotPossibleAction<Vector3>, IAggressiveActionValuePerception
    {
        public override ICommand<Vector3> UnderlyingCommand { get; }
        public override Vector3 CommandParam { get; }
        public int TargetSuperpowerId { get; }
        public int TargetGraphId { get; }
        public int RocketsUsed { get; }

        /// <summary>
        /// The aggressive value fills the offense slot of the base; defense and production are
        /// zero, and no origin nation is passed.
        /// </summary>
        public PossibleFirstStrike(ICommand<Vector3> command, Vector3 payload, int rocketsUsed,  float aggressiveValue) : base(0, aggressiveValue, 0, null, GameActionType.Attack)
        {
            UnderlyingCommand = command;
            CommandParam = payload;
            RocketsUsed = rocketsUsed;
        }
    }
}
