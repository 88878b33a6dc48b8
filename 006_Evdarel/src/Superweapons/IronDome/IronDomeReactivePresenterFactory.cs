/*
 * Declares the factory that creates an IronDomeReactivePresenter for each IronDomeModel.
 */
using Ralvevik.MVRP.Presenter;
using JetBrains.Annotations;

namespace Evdarel.Superweapons.IronDome
{
    public sealed class IronDomeReactivePresenterFactory : ReactivePresenterFactory<IronDomeModel, IronDomeReactivePresenter>
    {
    }
}
