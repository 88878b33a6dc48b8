using Ralvevik.MVRP.Storage;
using Evdarel.Serialization;
using JetBrains.Annotations;

namespace Evdarel.Nations
{
	// ReSharper disable once UnusedType.Global
	[UsedImplicitly]
	public sealed class NationPropertySerializationFactory : PropertySerializationFactory<INation>
	{
		/// <summary>
		/// Serializes references to nations through the nation storage.
		/// </summary>
		public NationPropertySerializationFactory(
			ISerializedEntitiesStorage<INation> storage,
			SerializationUtility utility) : base(storage, utility) { }
	}
}
