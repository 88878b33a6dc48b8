/*
 * Closes the generic serializable model factory over OffendersHitHistoryModel, exposed as
 * IOffendersHitHistory, with no extra constructor argument types, and hands it the hit history
 * storage.
 */
using Ralvevik.MVRP.Model;
using Ralvevik.MVRP.Serialization;
using Ralvevik.MVRP.Storage;
using JetBrains.Annotations;

using NotNullAttribute = JetBrains.Annotations.NotNullAttribute;

namespace Evdarel.Rockets.Offenders
{
    public class OffendersHitHistoryFactory 
                          : SerializableModelFactory<IOffendersHitHistory, OffendersHitHistoryModel>
    {
        public OffendersHitHistoryFactory([NotNull] IEntitiesStorage<IOffendersHitHistory> storage) 
                                     : base(storage)
        {
        }
    }
}
