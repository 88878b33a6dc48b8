/*
 * Serialized storage for ability-set entities. Its only dependency is the presenter factory, which
 * it hands to the base storage to build presenters.
 */
using Ralvevik.MVRP.Serialization;
using Evdarel.Ability;
using Evdarel.GameActions;

namespace Evdarel.Superpowers.Abilities
{
	public class SuperpowerAbilitiesStorage : SerializedEntitiesStorage<ISuperpowerAbilities, SuperpowerAbilitiesModel, SuperpowerAbilitiesReactivePresenter>
	{
		public SuperpowerAbilitiesStorage(SuperpowerAbilitiesReactivePresenterFactory presenterFactory) : base(presenterFactory) { }
	}
}
