/*
 * Superpower-typed property-serialization factory that only forwards the superpower entity storage
 * and serialization utility to the base constructor.
 */
using Ralvevik.MVRP.Storage;
using Evdarel.Serialization;
using JetBrains.Annotations;

namespace Evdarel.Superpowers
{
	[UsedImplicitly]
	public sealed class SuperpowersPropertySerializationFactory : PropertySerializationFactory<ISuperpower>
	{
		public SuperpowersPropertySerializationFactory(ISerializedEntitiesStorage<ISuperpower> storage, SerializationUtility utility) : base(storage, utility) { }
	}
}
