/*
 * Factory for ability-set models keyed by an int argument, which hands the entity storage to its
 * serializable base.
 */
using Ralvevik.MVRP.Serialization;
using Ralvevik.MVRP.Storage;

namespace Evdarel.Superpowers.Abilities
{
	public class SuperpowerAbilitiesFactory : SerializableModelFactory<ISuperpowerAbilities, SuperpowerAbilitiesModel, int>
	{
		public SuperpowerAbilitiesFactory(IEntitiesStorage<ISuperpowerAbilities> storage) : base(storage) { }
	}
}
