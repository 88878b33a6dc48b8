/*
 * Candidate defense against one incoming offender. It takes its scores from a perception and runs
 * the origin nation's manual defend command.
 */
using Ralvevik.MVRP.Command;
using Evdarel.Bots.Perception;
using Evdarel.Nations;
using Evdarel.Rockets.Offenders;
using JetBrains.Annotations;

namespace Evdarel.Bots.Actions
{
    /// <summary>
    /// Possible defend action.
    /// </summary>
    public class PossibleDefend : BotPossibleAction<IOffender>
    {
        public override ICommand<IOffender> UnderlyingCommand { get; }
        public override IOffender CommandParam { get; }

        public PossibleDefend(IValuePerception perception, [NotNull] INation origin, IOffender target)
            : base(perception.Defense, perception.Offense, perception.Production, origin, GameActions.GameActionType.Defend)
        {
            // Perform runs the nation's manual defend command with the targeted offender as its
            // parameter.
            UnderlyingCommand = origin.ManualDefendCommand;
            CommandParam = target;
        }
    }
}
