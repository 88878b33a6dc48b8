/*
 * Presenter for BarModel with an empty BindDataSourceImpl, so it subscribes to nothing.
 * BarInstaller's presenter factory and storage use it as their presenter type.
 */
using JetBrains.Annotations;

using Ralvevik.MVRP.Attributes;
using Ralvevik.MVRP.Examples.MockModel.Bar.Generated;
using Ralvevik.MVRP.Presenter;

namespace Ralvevik.MVRP.Examples.MockModel.Bar
{
    [UsedImplicitly]
    public class BarReactivePresenter : ReactivePresenter<BarModel>
    {
        protected override void BindDataSourceImpl(BarModel model)
        {
        }
        
        public BarReactivePresenter(BarModel model)
            : base(model)
        {
        }
    }
}
