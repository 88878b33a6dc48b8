/*
 * Closes ReactivePresenterFactory over PlayerModel and PlayerReactivePresenter, adding nothing.
 */
using Ralvevik.MVRP.Presenter;

namespace Evdarel.Players
{
    public sealed class PlayerReactivePresenterFactory : ReactivePresenterFactory<PlayerModel, PlayerReactivePresenter>
    {
        public PlayerReactivePresenterFactory() {}
    }
}
