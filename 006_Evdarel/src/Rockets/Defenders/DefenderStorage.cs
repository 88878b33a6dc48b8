/*
 * Storage for defender entities, built on the serialized storage base with the defender presenter
 * factory.
 */
using Ralvevik.MVRP.Serialization;

namespace Evdarel.Rockets.Defenders
{
    public class DefenderStorage : SerializedEntitiesStorage<IDefender, DefenderModel, DefenderReactivePresenter>
    {
        public DefenderStorage(DefenderReactivePresenterFactory presenterFactory) : base(presenterFactory)
        {
        }
    }
}
