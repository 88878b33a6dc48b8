/*
 * Presenter factory pairing TreatyModel with TreatyReactivePresenter.
 */
using Ralvevik.MVRP.Presenter;

namespace Evdarel.Diplomacy {
    public sealed class TreatyReactivePresenterFactory : ReactivePresenterFactory<TreatyModel, TreatyReactivePresenter> { }
}
