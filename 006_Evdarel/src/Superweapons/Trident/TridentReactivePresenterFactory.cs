/*
 * Connects TridentModel to TridentReactivePresenter through the generic presenter factory, adding
 * nothing of its own.
 */
using Ralvevik.MVRP.Presenter;
using Zenject;

namespace Evdarel.Superweapons.Trident
{
    public sealed class TridentReactivePresenterFactory : ReactivePresenterFactory<TridentModel, TridentReactivePresenter>
    {
    }
}
