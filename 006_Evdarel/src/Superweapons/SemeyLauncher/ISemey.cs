/*
 * Serializable Semey model with start, target, owner, a settable launched-children count and its
 * game action; initialization takes SemeyData.
 */
using Ralvevik.MVRP.Attributes;
using Ralvevik.MVRP.Model;
using Evdarel.GameActions;
using UnityEngine;

namespace Evdarel.Superweapons.SemeyLauncher
{
    [AdditionalParameters(typeof(SemeyData))]
    public interface ISemey : ISerializableModel
    {
        [DoNotInit] Vector3 Start { get; }
        [DoNotInit] Vector3 Target { get; }
        [DoNotInit] int Owner { get; }

        int ChildrenLaunched { get; set; }
        [CascadeDispose(CascadeDirection.ModelAndSender)] IGameAction Action { get; set; }
    }
}
