/*
 * Closes the generic reactive presenter factory over the hit history model and its presenter.
 */
using Ralvevik.MVRP.Presenter;


namespace Evdarel.Rockets.Offenders
{
    public sealed class OffendersHitHistoryReactivePresenterFactory 
                 : ReactivePresenterFactory<OffendersHitHistoryModel, OffendersHitHistoryReactivePresenter> 
    {}
}
