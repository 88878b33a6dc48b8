/*
 * Specializes the generic serializable model factory for superpowers, which builds SuperpowerModel
 * instances from superpower data and a weapon-type list, and passes the superpower storage to the
 * base factory.
 */
using Ralvevik.MVRP.Serialization;
using Ralvevik.MVRP.Storage;
using System.Collections.Generic;
using Evdarel.Rockets;

namespace Evdarel.Superpowers
{
    public class SuperpowerFactory : SerializableModelFactory<ISuperpower, SuperpowerModel, ISuperpowerData, IList<WeaponType>>
    {
        public SuperpowerFactory(IEntitiesStorage<ISuperpower> storage) : base(storage)
        {
        }
    }
}
