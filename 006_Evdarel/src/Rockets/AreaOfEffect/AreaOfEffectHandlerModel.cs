/*
 * Handler model for an area of effect. It holds settable enter and leave commands that the
 * controller runs with each offender, plus an owner id and effect type fixed at construction.
 */
using Ralvevik.MVRP.Command;
using Ralvevik.MVRP.Model;
using Evdarel.Rockets.Offenders;
using JetBrains.Annotations;

namespace Evdarel.Rockets.AreaOfEffect
{
    [UsedImplicitly]
    public class AreaOfEffectHandlerModel : Model<AreaOfEffectHandlerModel>, IAreaOfEffectHandler
    {
        public ICommand<IOffender> EnterHandler { get; set; }
        public ICommand<IOffender> LeaveHandler { get; set; }

        public int Owner { get; private set; }
        public AreaOfEffectType Type { get; private set; }
        
        public AreaOfEffectHandlerModel(int id, int owner, AreaOfEffectType type) : base(id)
        {
            Owner = owner;
            Type = type;

            // Runs after Owner and Type are set, so the registered streams see the final values.
            RegisterDataStreams(this);
        }
    }
}
