/*
 * Candidate rocket attack on a world position. It records the target superpower and graph ids
 * alongside the scores it inherits. One constructor runs the origin nation's own attack command.
 * The other takes an arbitrary command and leaves the origin null; the first-strike path uses it.
 */
using Evdarel.Bots.Perception;
using Evdarel.GameActions;
using Evdarel.Nations;
using Ralvevik.MVRP.Command;
using UnityEngine;

namespace Evdarel.Bots.Actions
{
    /// <summary>
    /// Possible attack impl.
    /// </summary>
    public sealed class PossibleAttack : BotPossibleAction<Vector3>, IAggressiveActionValuePerception
    {
        public override ICommand<Vector3> UnderlyingCommand { get; }
        public override Vector3 CommandParam { get; }
        public int TargetSuperpowerId { get; }
        public int TargetGraphId { get; }

        /// <summary>
        /// Ctor for Nations.
        /// </summary>
        public PossibleAttack(IValuePerception perception, INation origin, Vector3 target, int targetSuperpowerId,
            int targetGraphId)
            : base(perception.Defense, perception.Offense, perception.Production, origin, GameActionType.Attack)
        {
            CommandParam = target;
            // Performing this action runs the origin nation's attack command with the target
            // position.
            UnderlyingCommand = origin.AttackCommand;
            TargetSuperpowerId = targetSuperpowerId;
            TargetGraphId = targetGraphId;
        }

        /// <summary>
        /// Ctor for simple command mock - used for first strike.
        /// </summary>
        public PossibleAttack(IValuePerception perception, ICommand<Vector3> command, Vector3 target,
            int targetSuperpowerId, int targetGraphId)
            : base(perception.Defense, perception.Offense, perception.Production, null, GameActionType.Attack)
        {
            CommandParam = target;
            UnderlyingCommand = command;
            TargetSuperpowerId = targetSuperpowerId;
            TargetGraphId = targetGraphId;
        }
    }
}
