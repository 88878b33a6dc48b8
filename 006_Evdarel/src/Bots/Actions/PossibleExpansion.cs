/*
 * Bot action option to expand from a nation into a target country; it runs through the origin
 * nation's expand command with the target graph id, and its base score is divided by the expansion
 * time.
 */
using Ralvevik.MVRP.Command;
using Evdarel.GameActions;
using Evdarel.Nations;

namespace Evdarel.Bots.Actions
{
    public class PossibleExpansion : BotPossibleAction<int>
    {
        private readonly float _expansionTime;
        public override ICommand<int> UnderlyingCommand { get; }
        public override int CommandParam { get; }

        /// <summary>
        /// Longer expansions score lower: a base overall of 12 with an expansion time of 3 gives 4.
        /// </summary>
        public override float Overall => base.Overall / _expansionTime;

        public PossibleExpansion(float defense, float offense, float production, INation origin, int target, float expansionTime) : base(defense, offense, production, origin, GameActionType.Expand)
        {
            _expansionTime = expansionTime;
            CommandParam = target;
            UnderlyingCommand = origin.ExpandCommand;
        }
    }
}
