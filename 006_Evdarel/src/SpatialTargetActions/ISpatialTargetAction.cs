/*
 * Serializable action from a start point to a target for an owner, tagged with a spawn type and
 * carrying its game action.
 */
using Ralvevik.MVRP.Attributes;
using Ralvevik.MVRP.Model;
using Evdarel.GameActions;
using UnityEngine;

namespace Evdarel.SpatialTargetActions
{
    
    public enum SpawnType
    {
        SemeyChild,
        InfiltratorPod
    }
    
    /// <summary>
    /// Initialization takes a SpatialTargetActionInitializationData besides the model's own fields.
    /// </summary>
    [AdditionalParameters(typeof(SpatialTargetActionInitializationData))]
    public interface ISpatialTargetAction : ISerializableModel
    {   
        [DoNotInit] Vector3 Start { get; }
        [DoNotInit] Vector3 Target { get; }
        [DoNotInit] int Owner { get; }
        [DoNotInit] SpawnType SpawnType { get; }
        [CascadeDispose(CascadeDirection.ModelAndSender)] IGameAction Action { get; set; }
    }
}
