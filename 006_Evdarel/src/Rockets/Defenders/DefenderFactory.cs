/*
 * Factory for defender models built from DefenderInitializationData, given the defender storage
 * through its serializable factory base.
 */
using Ralvevik.MVRP.Serialization;
using Ralvevik.MVRP.Storage;

namespace Evdarel.Rockets.Defenders
{
    public class DefenderFactory : SerializableModelFactory<IDefender, DefenderModel, DefenderInitializationData>
    {
        public DefenderFactory(IEntitiesStorage<IDefender> storage) : base(storage)
        {
        }
    }
}
