/*
 * Specializes the serialized entity storage for superpowers, with their interface, model and
 * presenter types, and hands the presenter factory to the base storage.
 */
using Ralvevik.MVRP.Serialization;
using Ralvevik.MVRP.Presenter;

namespace Evdarel.Superpowers
{
    public class SuperpowerStorage : SerializedEntitiesStorage<ISuperpower, SuperpowerModel, SuperpowerReactivePresenter>
    {
        public SuperpowerStorage(SuperpowerReactivePresenterFactory presenterFactory) : base(presenterFactory)
        {
        }
    }
}
