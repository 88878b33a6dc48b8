/*
 * Area-of-effect zones: a serializable model with owner, type, center and angular radius plus a
 * game action, and handlers sharing owner and type whose enter and leave commands each take an
 * offender.
 */
using System.Collections.Generic;
using Ralvevik.MVRP.Attributes;
using Ralvevik.MVRP.Command;
using Ralvevik.MVRP.Model;
using Evdarel.GameActions;
using UnityEngine;

namespace Evdarel.Rockets.AreaOfEffect
{
    public enum AreaOfEffectType
    {
        IronDome,
        KaliStorm
    }
    
    public interface IAreaOfEffect : ISerializableModel
    {
        int Owner { get; }
        AreaOfEffectType Type { get; }
        Vector3 Center { get; }
        float AngleRadius { get; }
        
        [InitExplicitly, CascadeDispose(CascadeDirection.SenderToModel)]
        IGameAction Action { get; set; }
        
        /// <summary>
        /// Handlers is a settable list, so its contents can change after the zone exists.
        /// </summary>
        IList<IAreaOfEffectHandler> Handlers { get; set; }
    }

    public interface IAreaOfEffectHandler : IModel
    {
        int Owner { get; }
        AreaOfEffectType Type { get; }
        
        [PutToStub, DoNotInit] ICommand<Offenders.IOffender> EnterHandler { get; set; }
        [PutToStub, DoNotInit] ICommand<Offenders.IOffender> LeaveHandler { get; set; }
    }
}
