/*
 * Serialized entity storage for abilities, handing its base the factory for ability reactive
 * presenters.
 */
using Ralvevik.MVRP.Serialization;

namespace Evdarel.Ability
{
    public class AbilityStorage : SerializedEntitiesStorage<IAbility, AbilityModel, AbilityReactivePresenter>
    {
        public AbilityStorage(AbilityReactivePresenterFactory presenterFactory) : base(presenterFactory)
        {
        }
    }
}
