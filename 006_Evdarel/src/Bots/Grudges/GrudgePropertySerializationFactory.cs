/*
 * Binds the generic property-serialization factory to grudges, supplying the serialized grudge
 * storage and the serialization utility it needs.
 */
using Evdarel.Serialization;
using Ralvevik.MVRP.Storage;
using JetBrains.Annotations;

namespace Evdarel.Bots.Grudges
{
	[UsedImplicitly]
	public sealed class GrudgePropertySerializationFactory : PropertySerializationFactory<IGrudge>
	{
		public GrudgePropertySerializationFactory(ISerializedEntitiesStorage<IGrudge> storage, SerializationUtility utility) : base(storage, utility) { }
	}
}
