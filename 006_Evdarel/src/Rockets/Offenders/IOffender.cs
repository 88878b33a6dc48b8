/*
 * Serializable attacker model: origin, destination, trajectory, hit points, owner, static data,
 * level, crash state and damage distribution, with its game action.
 */
using Ralvevik.MVRP.Attributes;
using Ralvevik.MVRP.Model;
using Evdarel.GameActions;
using UnityEngine;

namespace Evdarel.Rockets.Offenders
{
    /// <summary>
    /// Initialization takes an OffenderInitializationData alongside the model's own fields.
    /// </summary>
    [AdditionalParameters(typeof(OffenderInitializationData))]
    public interface IOffender : ISerializableModel, ITrajectoryFollower
    {
        /// <summary>
        /// Unlike IDefender, origin, destination and trajectory have setters, so they can change
        /// after creation.
        /// </summary>
        [DoNotInit] Vector3 Origin { get; set; }
        [DoNotInit] Vector3 Destination { get; set; }
        
        // The additional data is required to initialize this field.
        [DoNotInit] new Easings.Easing Trajectory { get; set; }
        
        [InitExplicitly] float HitPoints { get; set; }
        
        [CascadeDispose(CascadeDirection.SenderToModel)]
        IGameAction Action { get; set; }

        [DoNotInit] int OwnerId { get; }
        [DoNotInit] OffenderData OffenderData { get; }
        
        [DoNotInit] int Level { get; }
        [DoNotInit] GameActionState CrashState { get; }
        [DoNotInit, PutToStub] DamageDictionary DamageDistribution { get; set; }
    }
}
