/*
 * Presenter for FooModel whose BindDataSourceImpl is empty, so changes to the model's references
 * and collection reach no subscriber here. FooInstaller uses it as the presenter type.
 */
using JetBrains.Annotations;

using Ralvevik.MVRP.Attributes;
using Ralvevik.MVRP.Examples.MockModel.Foo.Generated;
using Ralvevik.MVRP.Presenter;

namespace Ralvevik.MVRP.Examples.MockModel.Foo
{
    [UsedImplicitly]
    public class FooReactivePresenter : ReactivePresenter<FooModel>
    {
        protected override void BindDataSourceImpl(FooModel model)
        {
        }
        
        public FooReactivePresenter(FooModel model)
            : base(model)
        {
        }
    }
}
