/*
 * Presenter factory that creates a SemeyReactivePresenter for a SemeyModel.
 */
using Ralvevik.MVRP.Presenter;

namespace Evdarel.Superweapons.SemeyLauncher
{
    public sealed class SemeyReactivePresenterFactory : ReactivePresenterFactory<SemeyModel, SemeyReactivePresenter>
    {
    }
}
