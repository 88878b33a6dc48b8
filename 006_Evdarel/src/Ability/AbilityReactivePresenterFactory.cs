/*
 * Creates ability reactive presenters for ability models through the generic base factory.
 */
using Ralvevik.MVRP.Presenter;

namespace Evdarel.Ability
{
    public sealed class AbilityReactivePresenterFactory: ReactivePresenterFactory<AbilityModel, AbilityReactivePresenter> { }
}
