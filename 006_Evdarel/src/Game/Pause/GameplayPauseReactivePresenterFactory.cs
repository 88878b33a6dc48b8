/*
 * Concrete factory type that Zenject's BindFactory uses to create a pause presenter for a model.
 */
using Ralvevik.MVRP.Presenter;

namespace Evdarel.Game.Pause
{
    public sealed class GameplayPauseReactivePresenterFactory :
        ReactivePresenterFactory<GameplayPauseModel, GameplayPauseReactivePresenter>
    { }
}
