/*
 * Closes the generic serializable model factory over OffenderModel, whose constructor takes the
 * float argument as starting hit points, and hands it the offender storage.
 */
using Ralvevik.MVRP.Serialization;
using Ralvevik.MVRP.Storage;
using JetBrains.Annotations;
using NotNullAttribute = JetBrains.Annotations.NotNullAttribute;

namespace Evdarel.Rockets.Offenders
{
    public class OffenderFactory : SerializableModelFactory<IOffender, OffenderModel, float, OffenderInitializationData>
    {
        public OffenderFactory([NotNull] IEntitiesStorage<IOffender> storage) 
                       : base(storage) {}
    }
}
