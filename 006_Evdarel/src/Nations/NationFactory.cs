/*
 * Specializes the generic serializable model factory for nation models, passing the nation storage
 * to its base.
 */
using Evdarel.Countries;
using Evdarel.Serialization;
using Ralvevik.MVRP.Serialization;
using Ralvevik.MVRP.Storage;

namespace Evdarel.Nations
{
	public class NationFactory : SerializableModelFactory<INation, NationModel, ICountry, NationSilos, int>
	{
		public NationFactory(IEntitiesStorage<INation> storage) : base(storage)
		{
		}
	}
}
