using Ralvevik.MVRP.Storage;
using Evdarel.Serialization;
using JetBrains.Annotations;

namespace Evdarel.Diplomacy
{
    /// <summary>
    /// Lets other models (the world diplomacy) serialize references to treaties.
    /// </summary>
    [UsedImplicitly]
    public sealed class TreatyPropertySerializationFactory : PropertySerializationFactory<ITreaty>
    {
        public TreatyPropertySerializationFactory(ISerializedEntitiesStorage<ITreaty> storage, SerializationUtility utility) : base(storage, utility) { }
    }
}
