/*
 * Builds ability models keyed by int, handing the ability storage to its generic factory base.
 */
using Ralvevik.MVRP.Serialization;
using Ralvevik.MVRP.Storage;

namespace Evdarel.Ability
{
    public class AbilityFactory : SerializableModelFactory<IAbility, AbilityModel, int>
    {
        public AbilityFactory(IEntitiesStorage<IAbility> storage) : base(storage)
        {
        }
    }
}
