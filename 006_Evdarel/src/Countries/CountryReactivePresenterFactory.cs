/*
 * Zenject factory that creates a CountryReactivePresenter for a given CountryModel.
 */
using Ralvevik.MVRP.Presenter;

namespace Evdarel.Countries
{
    public sealed class CountryReactivePresenterFactory : ReactivePresenterFactory<CountryModel, CountryReactivePresenter>
    {

    }
}
