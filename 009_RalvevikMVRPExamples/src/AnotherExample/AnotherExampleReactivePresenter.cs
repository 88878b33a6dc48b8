/*
 * Presenter for AnotherExampleModel whose BindDataSourceImpl is empty, so it subscribes to no
 * model stream. ExampleReactivePresenter, by contrast, logs its model's changes.
 */
using JetBrains.Annotations;

using Ralvevik.MVRP.Attributes;
using Ralvevik.MVRP.Examples.AnotherExample.Generated;
using Ralvevik.MVRP.Presenter;

namespace Ralvevik.MVRP.Examples.AnotherExample
{
    [UsedImplicitly]
    public class AnotherExampleReactivePresenter : ReactivePresenter<AnotherExampleModel>
    {
        protected override void BindDataSourceImpl(AnotherExampleModel model)
        {
        }
        
        public AnotherExampleReactivePresenter(AnotherExampleModel model)
            : base(model)
        {
        }
    }
}
