/*
 * Registers the AnotherExample types in a Zenject container. ExampleInstaller calls Install on it,
 * so these bindings share that installer's container.
 */
using Ralvevik.MVRP.Model;
using Ralvevik.MVRP.Serialization;

using Zenject;

namespace Ralvevik.MVRP.Examples.AnotherExample.Generated
{
	public class AnotherExampleInstallerBase : Installer<AnotherExampleInstallerBase>
	{		
		public override void InstallBindings()
		{
			Container.BindFactory<int, string, Command.ICommand, Command.ICommand<Example.IExample>, double, AnotherExampleModel, AnotherExampleFactory>();

			// FromResolve hands back the factory bound above rather than building another, so both
			// interfaces reach the same instance.
			Container.Bind<IModelFactory<IAnotherExample, string, Command.ICommand, Command.ICommand<Example.IExample>, double>>().To<AnotherExampleFactory>().FromResolve();
			Container.Bind<ISerializableModelFactory>().To<AnotherExampleFactory>().FromResolve();
			
            Container.BindFactory<AnotherExampleModel, AnotherExampleReactivePresenter, AnotherExampleReactivePresenterFactory>();
						
			// AsSingle with BindInterfacesAndSelfTo gives one storage instance, shared under its
			// own type and every interface it implements.
			Container.BindInterfacesAndSelfTo<AnotherExampleStorage>().AsSingle();
		}
	}
}
