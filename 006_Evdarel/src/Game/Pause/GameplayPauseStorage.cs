/*
 * Singleton storage for the single pause model, which creates its presenter through
 * GameplayPauseReactivePresenterFactory.
 */
using Ralvevik.MVRP.Storage;

namespace Evdarel.Game.Pause
{
    public class GameplayPauseStorage : SingletonEntityStorage<IGameplayPause, GameplayPauseModel,
        GameplayPauseReactivePresenter>
    {
        public GameplayPauseStorage(GameplayPauseReactivePresenterFactory presenterFactory) : base(presenterFactory) { }
    }
}
