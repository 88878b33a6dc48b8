/*
 * Serialized entity storage of ICountry models, each paired with a presenter made by
 * CountryReactivePresenterFactory.
 */
using Ralvevik.MVRP.Serialization;

namespace Evdarel.Countries
{
    public class CountryStorage : SerializedEntitiesStorage<ICountry, CountryModel, CountryReactivePresenter>
    {
        public CountryStorage(CountryReactivePresenterFactory presenterFactory) : base(presenterFactory)
        {
        }
    }
}
