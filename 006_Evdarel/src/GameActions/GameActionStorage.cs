/*
 * Concrete storage of game actions, typed by the IGameAction interface, the GameActionModel
 * implementation and its presenter, which it gets from the presenter factory declared alongside;
 * the installer binds both.
 */
using Ralvevik.MVRP.Presenter;
using Ralvevik.MVRP.Serialization;
using Evdarel.Serialization;

namespace Evdarel.GameActions
{
    public class GameActionStorage : SerializedEntitiesStorage<IGameAction, GameActionModel, GameActionReactivePresenter>
    {
        public GameActionStorage(GameActionReactivePresenterFactory presenterFactory)
            : base(presenterFactory)
        { }
    }

    public sealed class GameActionReactivePresenterFactory : ReactivePresenterFactory<GameActionModel, GameActionReactivePresenter>
    {
    }
}
