/*
 * Serialized storage of offenders as IOffender, backed by OffenderModel, that creates presenters
 * through the injected offender presenter factory.
 */
using Ralvevik.MVRP.Serialization;
using JetBrains.Annotations;

namespace Evdarel.Rockets.Offenders
{
    public class OffenderStorage : SerializedEntitiesStorage<IOffender, OffenderModel, OffenderReactivePresenter>
    {
        public OffenderStorage(OffenderReactivePresenterFactory presenterFactory)
                        : base(presenterFactory) {}
    }
}
