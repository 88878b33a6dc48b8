/*
 * Binds the generic property serialization factory to countries, passing the country storage and
 * serialization utility straight to the base class without adding behaviour.
 */
using Ralvevik.MVRP.Storage;
using Evdarel.Serialization;
using JetBrains.Annotations;

namespace Evdarel.Countries
{
    [UsedImplicitly]
    public sealed class CountryPropertySerializationFactory : PropertySerializationFactory<ICountry>
    {
        public CountryPropertySerializationFactory(ISerializedEntitiesStorage<ICountry> storage,
            SerializationUtility utility) : base(storage, utility)
        {
        }
    }
}
