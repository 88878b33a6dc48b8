/*
 * Serializable treaty factory; its one argument type matches the member list TreatyModel takes
 * after its id.
 */
using System.Collections.Generic;
using Ralvevik.MVRP.Serialization;
using Ralvevik.MVRP.Storage;
using Evdarel.Superpowers;

namespace Evdarel.Diplomacy {
	public class TreatyFactory : SerializableModelFactory<ITreaty, TreatyModel, IList<ISuperpower>> {
		public TreatyFactory(IEntitiesStorage<ITreaty> storage) : base(storage) { }
	}
}
