/*
 * Factory type that creates a reactive presenter for a nation fire model.
 */
using Ralvevik.MVRP.Presenter;

namespace Evdarel.Superweapons.NationFire
{
    public sealed class NationFireReactivePresenterFactory : ReactivePresenterFactory<NationFireModel, NationFireReactivePresenter> { }
}
