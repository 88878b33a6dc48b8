/*
 * Declares the city model factory keyed by an int, the serialized storage that holds the cities,
 * and the factory that makes one presenter per model.
 */
using Ralvevik.MVRP.Serialization;
using Ralvevik.MVRP.Storage;

namespace Evdarel.Cities
{
    /// <summary>
    /// Creates a city model from its index in CitiesData.
    /// </summary>
    public class CityFactory : SerializableModelFactory<ICity, CityModel, int>
    {
        public CityFactory(IEntitiesStorage<ICity> storage) : base(storage) { }
    }

    public class CityStorage : SerializedEntitiesStorage<ICity, CityModel, CityReactivePresenter>
    {
        public CityStorage(CityReactivePresenterFactory presenterFactory) : base(presenterFactory) { }
    }

    public sealed class CityReactivePresenterFactory : Ralvevik.MVRP.Presenter.ReactivePresenterFactory<CityModel, CityReactivePresenter>
    {
    }
}
