/*
 * Serialized singleton-entity storage for the hit history, backed by OffendersHitHistoryModel,
 * that builds its presenter through the injected hit history presenter factory.
 */
using Ralvevik.MVRP.Serialization;
using JetBrains.Annotations;


namespace Evdarel.Rockets.Offenders
{
    public class OffendersHitHistoryStorage 
                 : SerializedSingletonEntityStorage<IOffendersHitHistory, OffendersHitHistoryModel, OffendersHitHistoryReactivePresenter>
    {
        public OffendersHitHistoryStorage(OffendersHitHistoryReactivePresenterFactory presenterFactory)
                        : base(presenterFactory) {}
    }
}
