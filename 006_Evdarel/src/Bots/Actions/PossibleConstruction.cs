/*
 * Candidate to build one rocket of a given weapon type. The origin nation's build command runs
 * with that type as its parameter.
 */
using Ralvevik.MVRP.Command;
using Evdarel.GameActions;
using Evdarel.Nations;
using Evdarel.Rockets;
using JetBrains.Annotations;

namespace Evdarel.Bots.Actions
{
    /// <summary>
    /// General construction action container.
    /// </summary>
    public sealed class PossibleConstruction : BotPossibleAction<WeaponType>
    {
        public override ICommand<WeaponType> UnderlyingCommand { get; }
        public override WeaponType CommandParam { get; }

        public PossibleConstruction(float defense, float offense, float production, [NotNull] INation origin,
            WeaponType type)
            : base(defense, offense, production, origin, GameActionType.Construct)
        {
            // Origin must be non-null, because its build command is read right away.
            UnderlyingCommand = origin.BuildCommand;
            CommandParam = type;
        }
    }
}
