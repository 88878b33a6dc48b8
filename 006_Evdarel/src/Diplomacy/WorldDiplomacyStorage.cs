/*
 * Serialized singleton storage for the world diplomacy model, whose presenter comes from the
 * factory it is given.
 */
using Ralvevik.MVRP.Serialization;
using Zenject;

namespace Evdarel.Diplomacy {
	public class WorldDiplomacyStorage : SerializedSingletonEntityStorage<IWorldDiplomacy, WorldDiplomacyModel, WorldDiplomacyReactivePresenter> {
		public WorldDiplomacyStorage(WorldDiplomacyReactivePresenterFactory presenterFactory) : base(presenterFactory) { }
	}
}
