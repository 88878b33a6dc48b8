/*
 * Specializes the generic reactive presenter factory for superpower models and their reactive
 * presenters.
 */
using Ralvevik.MVRP.Presenter;

namespace Evdarel.Superpowers
{
    public sealed class SuperpowerReactivePresenterFactory : ReactivePresenterFactory<SuperpowerModel, SuperpowerReactivePresenter>
    {
    }
}
