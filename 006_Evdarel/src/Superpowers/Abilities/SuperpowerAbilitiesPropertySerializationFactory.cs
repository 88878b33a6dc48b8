/*
 * Gives the generic property-serialization factory a form for ability-set entities by forwarding
 * their serialized storage and serialization utility to the base.
 */
using Ralvevik.MVRP.Storage;
using Evdarel.Serialization;
using JetBrains.Annotations;

namespace Evdarel.Superpowers.Abilities
{
	[UsedImplicitly]
	public sealed class SuperpowerAbilitiesPropertySerializationFactory : PropertySerializationFactory<ISuperpowerAbilities>
	{
		public SuperpowerAbilitiesPropertySerializationFactory(ISerializedEntitiesStorage<ISuperpowerAbilities> storage, SerializationUtility utility) : base(storage, utility) { }
	}
}
