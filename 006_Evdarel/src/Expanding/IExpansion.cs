/*
 * Serializable expansion of a nation into a target country for a superpower, with the game action
 * that tracks it.
 */
using System;
using Ralvevik.MVRP.Attributes;
using Ralvevik.MVRP.Model;
using Evdarel.GameActions;
using Evdarel.Nations;

namespace Evdarel.Expanding
{
    public interface IExpansion : ISerializableModel
    {
        [CascadeDispose(CascadeDirection.Both)]
        INation ExpandingNation { get; }

        [CascadeDispose(CascadeDirection.Inwards)]
        IGameAction Action { get; }


        int TargetCountryId { get; }
        int SuperpowerId { get; }
    }
}
