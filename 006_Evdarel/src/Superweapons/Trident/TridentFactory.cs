/*
 * Creates TridentModel instances from an owning superpower, a target point and a game action; the
 * generic base receives the trident storage.
 */
using Ralvevik.MVRP.Serialization;
using Ralvevik.MVRP.Storage;
using Evdarel.GameActions;
using Evdarel.Superpowers;
using UnityEngine;

namespace Evdarel.Superweapons.Trident
{
    public class TridentFactory : SerializableModelFactory<ITrident, TridentModel, ISuperpower,Vector3,IGameAction>
    {
        public TridentFactory(IEntitiesStorage<ITrident> storage) : base(storage)
        {
        }
    }
}
