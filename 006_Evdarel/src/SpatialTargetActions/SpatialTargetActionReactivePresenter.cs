/*
 * Reactive presenter for SpatialTargetActionModel that only passes the model to its base.
 */
using Ralvevik.MVRP.Model;
using Ralvevik.MVRP.Presenter;
using JetBrains.Annotations;

namespace Evdarel.SpatialTargetActions
{
    [UsedImplicitly]
    public class SpatialTargetActionReactivePresenter : ReactivePresenter<SpatialTargetActionModel>
    {
        public SpatialTargetActionReactivePresenter(SpatialTargetActionModel model) : base(model)
        {
        }


        /// <summary>
        /// Empty, so no model data is bound here.
        /// </summary>
        protected override void BindDataSourceImpl(SpatialTargetActionModel model)
        {
        }
    }

}
