/*
 * Bot action option to research a tree node. It holds the scored defense, offense and production
 * values, the origin nation, and the command and node id that are run when the option is
 * performed.
 */
using Ralvevik.MVRP.Command;
using Evdarel.GameActions;
using Evdarel.Nations;
using Evdarel.Research.Data;

namespace Evdarel.Bots.Actions
{
    public sealed class PossibleResearch : BotPossibleAction<string>
    {
        public override ICommand<string> UnderlyingCommand { get; }
        public override string CommandParam { get; }

        public PossibleResearch(float defense, float offense, float production, INation origin, ICommand<string> command, string param) : base(defense, offense, production, origin, GameActionType.Research)
        {
            UnderlyingCommand = command;
            CommandParam = param;
        }
    }
}
