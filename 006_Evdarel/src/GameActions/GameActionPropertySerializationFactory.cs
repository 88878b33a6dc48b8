/*
 * Specializes the generic property serialization factory for game actions by handing it the game
 * action entity storage and the serialization utility; GameActionModel uses it to serialize its
 * InnerActions list.
 */
using Ralvevik.MVRP;
using Ralvevik.MVRP.Storage;
using Evdarel.Serialization;
using JetBrains.Annotations;

namespace Evdarel.GameActions
{
    [UsedImplicitly]
    public sealed class GameActionPropertySerializationFactory : PropertySerializationFactory<IGameAction>
    {
        public GameActionPropertySerializationFactory(
                ISerializedEntitiesStorage<IGameAction> storage,
                SerializationUtility utility)
            : base(storage, utility)
        { }
    }
}
