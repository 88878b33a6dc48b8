/*
 * Serialized entity storage for spatial target actions, using the injected presenter factory to
 * build presenters.
 */
using Ralvevik.MVRP.Serialization;

namespace Evdarel.SpatialTargetActions
{
    public class SpatialTargetActionStorage : SerializedEntitiesStorage<ISpatialTargetAction, SpatialTargetActionModel,
        SpatialTargetActionReactivePresenter>
    {
        public SpatialTargetActionStorage(SpatialTargetActionReactivePresenterFactory presenterFactory) : base(presenterFactory)
        {
        }
    }
}
