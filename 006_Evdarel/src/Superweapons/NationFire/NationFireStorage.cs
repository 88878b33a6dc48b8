/*
 * Holds nation fire entities and receives the presenter factory so its base can build their
 * presenters.
 */
using Ralvevik.MVRP.Serialization;

namespace Evdarel.Superweapons.NationFire
{
    public class NationFireStorage : SerializedEntitiesStorage<INationFire, NationFireModel, NationFireReactivePresenter>
    {
        public NationFireStorage(NationFireReactivePresenterFactory presenterFactory)
            : base(presenterFactory) { }
    }
}
