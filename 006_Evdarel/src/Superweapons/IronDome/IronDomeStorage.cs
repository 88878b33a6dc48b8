/*
 * Stores Iron Dome entities and presents their models through IronDomeReactivePresenter instances
 * from the given factory.
 */
using Ralvevik.MVRP.Serialization;

namespace Evdarel.Superweapons.IronDome
{
    public class IronDomeStorage : SerializedEntitiesStorage<IIronDome, IronDomeModel, IronDomeReactivePresenter>
    {
        public IronDomeStorage(IronDomeReactivePresenterFactory presenterFactory) : base(presenterFactory)
        {
        }
    }
}
