/*
 * Builds and stores ICooldown models from a game action, through a shared serializable model
 * factory.
 */
using Ralvevik.MVRP.Serialization;
using Ralvevik.MVRP.Storage;
using Evdarel.GameActions;

namespace Evdarel.Cooldowns
{
    public class CooldownFactory : SerializableModelFactory<ICooldown, CooldownModel, IGameAction>
    {
        public CooldownFactory(IEntitiesStorage<ICooldown> storage) : base(storage)
        {
        }
    }
}
