/*
 * Gives the generic property-serialization factory an ability-typed form by passing the ability
 * entity storage and serialization utility to the base constructor.
 */
using Ralvevik.MVRP.Storage;
using Evdarel.Ability;
using Evdarel.Serialization;
using JetBrains.Annotations;

namespace Evdarel.Superpowers.Abilities
{
	[UsedImplicitly]
	public sealed class AbilityPropertySerializationFactory : PropertySerializationFactory<IAbility>
	{
		public AbilityPropertySerializationFactory(ISerializedEntitiesStorage<IAbility> storage, SerializationUtility utility) : base(storage, utility) { }
	}
}
