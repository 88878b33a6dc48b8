/*
 * Closes the generic property serialization factory over IOffender. It passes the offender entity
 * storage and the serialization utility to the base and adds no behavior.
 */
using Ralvevik.MVRP.Storage;
using Evdarel.Serialization;
using JetBrains.Annotations;

namespace Evdarel.Rockets.Offenders
{
    [UsedImplicitly]
    public sealed class OffenderPropertySerializationFactory : PropertySerializationFactory<IOffender>
    {
        public OffenderPropertySerializationFactory(ISerializedEntitiesStorage<IOffender> storage, SerializationUtility utility) : base(storage, utility)
        {
        }
    }
}
