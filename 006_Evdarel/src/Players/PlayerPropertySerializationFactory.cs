/*
 * Player variant of PropertySerializationFactory, passing the IPlayer serialized storage and the
 * serialization utility to its base.
 */
using Evdarel.Serialization;
using Ralvevik.MVRP.Storage;

namespace Evdarel.Players
{
    public class PlayerPropertySerializationFactory : PropertySerializationFactory<IPlayer>
    {
        public PlayerPropertySerializationFactory(ISerializedEntitiesStorage<IPlayer> storage, SerializationUtility utility)
            : base(storage, utility)
        {
        }
    }
}
