/*
 * Serializable model factory that builds SpatialTargetActionModel from initialization data, backed
 * by the injected spatial target action storage.
 */
using Ralvevik.MVRP.Serialization;
using Ralvevik.MVRP.Storage;

namespace Evdarel.SpatialTargetActions
{
    public class SpatialTargetActionFactory : SerializableModelFactory<ISpatialTargetAction, SpatialTargetActionModel, SpatialTargetActionInitializationData>
    {
        public SpatialTargetActionFactory(IEntitiesStorage<ISpatialTargetAction> storage) : base(storage) { }
    }
}
