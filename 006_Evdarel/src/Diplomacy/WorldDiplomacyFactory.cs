/*
 * Serializable factory for WorldDiplomacyModel; its type lists no extra creation arguments.
 */
using Ralvevik.MVRP.Serialization;
using Ralvevik.MVRP.Storage;

namespace Evdarel.Diplomacy {
	public class WorldDiplomacyFactory : SerializableModelFactory<IWorldDiplomacy, WorldDiplomacyModel> {
		public WorldDiplomacyFactory(IEntitiesStorage<IWorldDiplomacy> storage) : base(storage) { }
	}
}
