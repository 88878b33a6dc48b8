/*
 * Builds property serialization entries for area-of-effect values held by other models, backed by
 * the serialized area storage and the serialization utility.
 */
namespace Evdarel.Rockets.AreaOfEffect
{
	using Ralvevik.MVRP.Storage;
	using GameActions;
	using Serialization;

	public class AreaOfEffectPropertySerializationFactory : PropertySerializationFactory<IAreaOfEffect>
	{
		public AreaOfEffectPropertySerializationFactory(ISerializedEntitiesStorage<IAreaOfEffect> storage, SerializationUtility utility) : base(storage, utility)
		{
		}
	}
}
