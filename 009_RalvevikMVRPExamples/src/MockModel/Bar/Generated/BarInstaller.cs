/*
 * Registers IBar in a Zenject container in the same pattern as ExampleInstaller: a model factory
 * taking an int, a presenter factory, and one shared EntitiesStorage also exposed as IStorage.
 * FromResolve on both aliases reuses the earlier bindings.
 */
using Ralvevik.MVRP.Model;
using Ralvevik.MVRP.Storage;
using Ralvevik.MVRP.Presenter;

using Zenject;

using JetBrains.Annotations;

namespace Ralvevik.MVRP.Examples.MockModel.Bar.Generated
{
	public class BarInstaller : MonoInstaller
	{		
		public override void InstallBindings()
		{
			Container.BindFactory<int, BarModel, ModelFactory<IBar, BarModel>>();
			Container.Bind<IModelFactory<IBar>>().To<ModelFactory<IBar, BarModel>>().FromResolve();
			
            Container.BindFactory<BarModel, BarReactivePresenter, ReactivePresenterFactory<BarModel, BarReactivePresenter>>();
						
			Container.Bind<IEntitiesStorage<IBar>>().To<EntitiesStorage<IBar, BarModel, BarReactivePresenter>>().AsSingle();
			Container.Bind<IStorage>().To<IEntitiesStorage<IBar>>().FromResolve();
		}
	}
}
