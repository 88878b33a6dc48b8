/*
 * Nation fire model linking a nation to its burning action, and a controller setting nations on
 * fire by graph id.
 */
using System.Collections.Generic;
using Ralvevik.MVRP.Attributes;
using Ralvevik.MVRP.Model;
using Evdarel.GameActions;
using Evdarel.Nations;

namespace Evdarel.Superweapons.NationFire
{
    public interface INationFire : ISerializableModel
    {
        [CascadeDispose(CascadeDirection.SenderToModel)]
        INation Nation { get; }
        
        IGameAction BurningAction { get; set; }
    }

    public interface INationsFireController
    {
        void SetNationsOnFire(IEnumerable<int> graphIds);
    }
}
