/*
 * Presenter for the handler model whose bind step is empty, so no model data is pushed to any
 * view.
 */
using Ralvevik.MVRP.Presenter;
using Ralvevik.MVRP.Storage;
using JetBrains.Annotations;

namespace Evdarel.Rockets.AreaOfEffect
{
    [UsedImplicitly]
    public class AreaOfEffectHandlerReactivePresenter : ReactivePresenter<AreaOfEffectHandlerModel>
    {
        public AreaOfEffectHandlerReactivePresenter(AreaOfEffectHandlerModel model) : base(model)
        {
        }

        protected override void BindDataSourceImpl(AreaOfEffectHandlerModel model)
        {
        }
    }
}
