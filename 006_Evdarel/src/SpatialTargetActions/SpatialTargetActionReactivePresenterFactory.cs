/*
 * Zenject factory type building SpatialTargetActionReactivePresenter instances from a
 * SpatialTargetActionModel.
 */
using Ralvevik.MVRP.Presenter;

namespace Evdarel.SpatialTargetActions
{
    public sealed class SpatialTargetActionReactivePresenterFactory : ReactivePresenterFactory<SpatialTargetActionModel, SpatialTargetActionReactivePresenter>
    {
    }
}
