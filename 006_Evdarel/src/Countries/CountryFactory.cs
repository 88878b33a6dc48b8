/*
 * Builds serializable CountryModel instances for ICountry from int, Vector3 and float arguments,
 * backed by an ICountry entity storage.
 */
using Ralvevik.MVRP.Serialization;
using Ralvevik.MVRP.Storage;
using UnityEngine;

namespace Evdarel.Countries
{
    public class CountryFactory : SerializableModelFactory<ICountry, CountryModel, int, Vector3, float>
    {
        public CountryFactory(IEntitiesStorage<ICountry> storage) : base(storage)
        {
        }
    }
}
