/*
 * Serializable interceptor model following a trajectory from an origin to an interception point
 * against one offender, with a level and static data.
 */
using Ralvevik.MVRP.Attributes;
using Ralvevik.MVRP.Model;
using Evdarel.GameActions;
using Evdarel.Rockets.Offenders;
using UnityEngine;

namespace Evdarel.Rockets.Defenders
{
    /// <summary>
    /// Initialization takes a DefenderInitializationData alongside the model's own fields.
    /// </summary>
    [AdditionalParameters(typeof(DefenderInitializationData))]
    public interface IDefender : ISerializableModel, ITrajectoryFollower
    {
        [DoNotInit] Vector3 Origin { get; }
        [DoNotInit] Vector3 InterceptionPoint { get; }
        
        // The additional data is required to initialize this field.
        [DoNotInit] new Easings.Easing Trajectory { get; }
        
        [DoNotInit] IOffender Target { get; }
        
        [CascadeDispose(CascadeDirection.ModelAndSender)]
        IGameAction Action { get; set; }
        
        [DoNotInit] int Level { get; }
        [DoNotInit] DefenderData StaticData { get; }
    }
}
