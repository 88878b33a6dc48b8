/*
 * Closes the generic reactive presenter factory over the offender model and its presenter.
 */
using Ralvevik.MVRP.Presenter;

namespace Evdarel.Rockets.Offenders
{
    public sealed class OffenderReactivePresenterFactory : ReactivePresenterFactory<OffenderModel, OffenderReactivePresenter> {}
}
