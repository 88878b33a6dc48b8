/*
 * Presenter factory for defenders; its behaviour comes from the generic base.
 */
using Ralvevik.MVRP.Presenter;

namespace Evdarel.Rockets.Defenders
{
    public sealed class DefenderReactivePresenterFactory : ReactivePresenterFactory<DefenderModel, DefenderReactivePresenter>
    {
    }
}
