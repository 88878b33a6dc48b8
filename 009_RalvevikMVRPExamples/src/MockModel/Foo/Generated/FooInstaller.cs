/*
 * Registers IFoo the way BarInstaller registers IBar: an int-parameter model factory, a presenter
 * factory and a single EntitiesStorage. IModelFactory<IFoo> and IStorage resolve to those same
 * bindings. The IBar bindings come from BarInstaller, not from here.
 */
using Ralvevik.MVRP.Model;
using Ralvevik.MVRP.Storage;
using Ralvevik.MVRP.Presenter;

using Zenject;

using JetBrains.Annotations;

namespace Ralvevik.MVRP.Examples.MockModel.Foo.Generated
{
	public class FooInstaller : MonoInstaller
	{		
		public override void InstallBindings()
		{
			Container.BindFactory<int, FooModel, ModelFactory<IFoo, FooModel>>();
			Container.Bind<IModelFactory<IFoo>>().To<ModelFactory<IFoo, FooModel>>().FromResolve();
			
            Container.BindFactory<FooModel, FooReactivePresenter, ReactivePresenterFactory<FooModel, FooReactivePresenter>>();
						
			Container.Bind<IEntitiesStorage<IFoo>>().To<EntitiesStorage<IFoo, FooModel, FooReactivePresenter>>().AsSingle();
			Container.Bind<IStorage>().To<IEntitiesStorage<IFoo>>().FromResolve();
		}
	}
}
