/*
 * Presents a ConstructionActionModel through the reactive presenter base, which receives the model
 * at construction; its binding step adds no bindings.
 */
using Ralvevik.MVRP.Presenter;
using JetBrains.Annotations;

namespace Evdarel.Constructions
{
    [UsedImplicitly]
    public class ConstructionActionReactivePresenter : ReactivePresenter<ConstructionActionModel>
    {
        protected override void BindDataSourceImpl(ConstructionActionModel model)
        {
        }

        public ConstructionActionReactivePresenter(ConstructionActionModel model) : base(model)
        {
        }
    }
}
