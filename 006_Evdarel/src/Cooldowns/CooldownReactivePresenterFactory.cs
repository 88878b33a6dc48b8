/*
 * Typed factory that makes CooldownReactivePresenter instances for CooldownModel instances.
 */
using Ralvevik.MVRP.Presenter;

namespace Evdarel.Cooldowns
{
    public sealed class CooldownReactivePresenterFactory : ReactivePresenterFactory<CooldownModel, CooldownReactivePresenter>
    {
    }
}
