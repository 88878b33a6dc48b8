/*
 * Serialized storage typed by ITrident and TridentModel, with the trident presenter factory passed
 * to its base.
 */
using Ralvevik.MVRP.Serialization;

namespace Evdarel.Superweapons.Trident
{
    public class TridentStorage : SerializedEntitiesStorage<ITrident, TridentModel, TridentReactivePresenter>
    {
        public TridentStorage(TridentReactivePresenterFactory presenterFactory) : base(presenterFactory)
        {
        }
    }
}
