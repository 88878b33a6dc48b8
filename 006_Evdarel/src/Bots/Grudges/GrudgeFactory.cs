/*
 * Supplies the grudge storage to the generic serializable-model factory, which is typed for
 * grudges built from a superpower and an int.
 */
using Evdarel.Superpowers;
using Ralvevik.MVRP.Serialization;
using Ralvevik.MVRP.Model;
using Ralvevik.MVRP.Storage;

namespace Evdarel.Bots.Grudges
{
	public class GrudgeFactory : SerializableModelFactory<IGrudge, GrudgeModel, ISuperpower, int>
	{
		public GrudgeFactory(IEntitiesStorage<IGrudge> storage) : base(storage) { }
	}
}
