/*
 * Declares the construction action factory, whose arguments are a weapon type, nation, amount and
 * game action. It also declares the serialized storage for those actions and the factory that
 * makes their presenters.
 */
using Evdarel.GameActions;
using Evdarel.Nations;
using Evdarel.Rockets;
using Ralvevik.MVRP.Presenter;
using Ralvevik.MVRP.Serialization;
using Ralvevik.MVRP.Storage;

namespace Evdarel.Constructions
{
    public class ConstructionActionFactory : SerializableModelFactory<IConstructionAction, ConstructionActionModel, WeaponType, INation, int, IGameAction>
    {
        public ConstructionActionFactory(IEntitiesStorage<IConstructionAction> storage) : base(storage) { }
    }

    public class ConstructionActionStorage : SerializedEntitiesStorage<IConstructionAction, ConstructionActionModel, ConstructionActionReactivePresenter>
    {
        public ConstructionActionStorage(ConstructionActionReactivePresenterFactory presenterFactory) : base(presenterFactory) { }
    }

    public sealed class ConstructionActionReactivePresenterFactory : ReactivePresenterFactory<ConstructionActionModel, ConstructionActionReactivePresenter>
    {
    }
}
