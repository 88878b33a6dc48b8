/*
 * Serializable Iron Dome model: SAM count, settable cooldown and target list, a shoot command
 * taking a payload, and its area of effect.
 */
using System.Collections.Generic;
using Ralvevik.MVRP.Attributes;
using Ralvevik.MVRP.Command;
using Ralvevik.MVRP.Model;
using Evdarel.Rockets;
using Evdarel.Rockets.AreaOfEffect;
using Evdarel.Rockets.Offenders;

namespace Evdarel.Superweapons.IronDome
{
    public interface IIronDome : ISerializableModel
    {
        int SamsCount { get; }

        float Cooldown { get; set; }

        IList<IOffender> Targets { get; set; }
        
        [PutToStub] ICommand<IronDomeShootPayload> ShootCommand { get; set; }
        
        /// <summary>
        /// No setter, so the area can't be reassigned through this interface.
        /// </summary>
        [CascadeDispose(CascadeDirection.SenderToModel)] IAreaOfEffect AreaOfEffect { get; }
    }
}
