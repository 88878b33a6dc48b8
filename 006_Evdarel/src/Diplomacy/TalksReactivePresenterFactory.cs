/*
 * Presenter factory pairing TalksModel with TalksReactivePresenter.
 */
using Ralvevik.MVRP.Presenter;

namespace Evdarel.Diplomacy {
    public sealed class TalksReactivePresenterFactory : ReactivePresenterFactory<TalksModel, TalksReactivePresenter> { }
}
