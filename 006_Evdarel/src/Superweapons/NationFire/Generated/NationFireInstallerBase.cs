/*
 * Registers the nation fire types with the container. A model factory is built from an id and a
 * nation, and the same factory is resolved as both the model factory and the serializable model
 * factory interface. A presenter factory is also bound, along with one shared storage exposed
 * through all its interfaces.
 */
using Evdarel.Nations;
using JetBrains.Annotations;
using Ralvevik.MVRP.Model;
using Ralvevik.MVRP.Serialization;
using Zenject;

namespace Evdarel.Superweapons.NationFire.Generated
{
public class NationFireInstallerBase : Installer<NationFireInstallerBase>
{
    public override void InstallBindings()
    {
        Container.BindFactory<int, INation, NationFireModel, NationFireFactory>();
        Container.Bind<IModelFactory<INationFire, INation>>().To<NationFireFactory>().FromResolve();
        Container.Bind<ISerializableModelFactory>().To<NationFireFactory>().FromResolve();

        Container.BindFactory<NationFireModel, NationFireReactivePresenter, NationFireReactivePresenterFactory>();
        Container.BindInterfacesAndSelfTo<NationFireStorage>().AsSingle();
    }
}
}
