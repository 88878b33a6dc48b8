/*
 * Model factory that produces GameplayPauseModel instances as IGameplayPause, passing the entity
 * storage to the base ModelFactory.
 */
using Ralvevik.MVRP.Model;
using Ralvevik.MVRP.Storage;

namespace Evdarel.Game.Pause
{
    public class GameplayPauseFactory : ModelFactory<IGameplayPause, GameplayPauseModel>
    {
        public GameplayPauseFactory(IEntitiesStorage<IGameplayPause> storage) : base(storage) { }
    }
}
