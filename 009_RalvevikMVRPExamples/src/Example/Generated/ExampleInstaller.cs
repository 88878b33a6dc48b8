/*
 * Scene installer that registers ExampleModel with its factory, presenter factory and entity
 * storage. It then installs the AnotherExample bindings into the same container.
 */
using Ralvevik.MVRP.Examples.AnotherExample.Generated;
using Ralvevik.MVRP.Model;
using Ralvevik.MVRP.Storage;
using Ralvevik.MVRP.Presenter;

using Zenject;

using JetBrains.Annotations;

namespace Ralvevik.MVRP.Examples.Example.Generated
{
	public class ExampleInstaller : MonoInstaller
	{		
		public override void InstallBindings()
		{
			// The int factory parameter feeds ExampleModel's id constructor argument.
			Container.BindFactory<int, ExampleModel, ModelFactory<IExample, ExampleModel>>();
			Container.Bind<IModelFactory<IExample>>().To<ModelFactory<IExample, ExampleModel>>().FromResolve();
			
            Container.BindFactory<ExampleModel, ExampleReactivePresenter, ReactivePresenterFactory<ExampleModel, ExampleReactivePresenter>>();
						
			Container.Bind<IEntitiesStorage<IExample>>().To<EntitiesStorage<IExample, ExampleModel, ExampleReactivePresenter>>().AsSingle();
			// IStorage resolves to the same single storage instance rather than a new one.
			Container.Bind<IStorage>().To<IEntitiesStorage<IExample>>().FromResolve();
			
			AnotherExampleInstallerBase.Install(Container);
		}
	}
}
