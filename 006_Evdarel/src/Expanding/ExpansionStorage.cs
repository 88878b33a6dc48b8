/*
 * Supplies the expansion model's factory, serialized storage, presenter factory and presenter, all
 * of which the generated expansion installer binds.
 */
using Evdarel.GameActions;
using Evdarel.Nations;
using JetBrains.Annotations;
using Ralvevik.MVRP.Presenter;
using Ralvevik.MVRP.Serialization;
using Ralvevik.MVRP.Storage;

namespace Evdarel.Expanding
{
    /// <summary>
    /// Creates an ExpansionModel from an id plus a nation, an action, a target country id and a
    /// superpower id, and exposes it as IExpansion.
    /// </summary>
    public class ExpansionFactory : SerializableModelFactory<IExpansion, ExpansionModel, INation, IGameAction, int, int>
    {
        public ExpansionFactory(IEntitiesStorage<IExpansion> storage) : base(storage) { }
    }

    public class ExpansionStorage : SerializedEntitiesStorage<IExpansion, ExpansionModel, ExpansionReactivePresenter>
    {
        public ExpansionStorage(ExpansionReactivePresenterFactory presenterFactory) : base(presenterFactory) { }
    }

    public sealed class ExpansionReactivePresenterFactory : ReactivePresenterFactory<ExpansionModel, ExpansionReactivePresenter>
    {
    }

    /// <summary>
    /// No view of its own: the expanding nation's marker shows the action.
    /// </summary>
    [UsedImplicitly]
    public class ExpansionReactivePresenter : ReactivePresenter<ExpansionModel>
    {
        public ExpansionReactivePresenter(ExpansionModel model) : base(model) { }

        /// <summary>
        /// There is nothing to bind: no view reads data from this presenter.
        /// </summary>
        protected override void BindDataSourceImpl(ExpansionModel model) { }
    }
}
