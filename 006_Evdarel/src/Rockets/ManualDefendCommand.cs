/*
 * Lets one nation defend against a specific offender, held in the command's Value, through
 * DefenseService. CanExecute and ExecuteImpl share the same DefenseInfo instance, which is passed
 * to CanDefend with the offender and then to Defend without it.
 */
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.Nations;
using Ralvevik.MVRP.Command;
using Evdarel.Rockets.Offenders;
using JetBrains.Annotations;
using Zenject;

namespace Evdarel.Rockets
{
        [UsedImplicitly]
        public sealed class ManualDefendCommand : Command<IOffender>
        {
                private readonly DefenseService _defenseService;
                private readonly INation _nation;
                /// <summary>
                /// One instance per command, created in the constructor and passed to both
                /// CanDefend and Defend.
                /// </summary>
                private readonly DefenseService.DefenseInfo _defenseInfo;

                public ManualDefendCommand(INation nation, DefenseService defenseService)
                {
                        _nation           = nation.AssertNotNull();
                        _defenseService   = defenseService.AssertNotNull();
                        _defenseInfo      = new DefenseService.DefenseInfo();
                }


                public override bool CanExecute()
                {
                        return _defenseService.CanDefend(_nation, Value, _defenseInfo);
                }


                protected override void ExecuteImpl()
                {
                        _defenseService.Defend(_nation, _defenseInfo);
                }

                /// <summary>
                /// The Zenject factory takes the nation as its runtime argument, and the container
                /// supplies DefenseService.
                /// </summary>
                [UsedImplicitly]
                public class Factory : PlaceholderFactory<INation, ManualDefendCommand> { }

        }
}
