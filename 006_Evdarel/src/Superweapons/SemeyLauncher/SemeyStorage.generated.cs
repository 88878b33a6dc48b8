/*
 * Entity storage for ISemey entities backed by SemeyModel, which creates their presenters through
 * the given presenter factory.
 */
using Ralvevik.MVRP.Serialization;

namespace Evdarel.Superweapons.SemeyLauncher
{
    public class SemeyStorage : SerializedEntitiesStorage<ISemey, SemeyModel, SemeyReactivePresenter>
    {
        public SemeyStorage(SemeyReactivePresenterFactory presenterFactory) : base(presenterFactory)
        {
        }
    }
}
