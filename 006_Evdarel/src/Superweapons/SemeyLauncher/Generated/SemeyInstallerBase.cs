/*
 * Binds the Semey model factory under its model factory interface and as a serializable model
 * factory, both resolving to the same SemeyFactory binding. It also binds the presenter factory
 * and the storage as a singleton under its interfaces and itself.
 */
using Ralvevik.MVRP.Model;
using Ralvevik.MVRP.Presenter;
using Ralvevik.MVRP.Serialization;
using Zenject;

namespace Evdarel.Superweapons.SemeyLauncher.Generated
{
    public class SemeyInstallerBase : Installer<SemeyInstallerBase>
    {
        public override void InstallBindings()
        {
            Container.BindFactory<int, SemeyData, SemeyModel, SemeyFactory>();
            Container.Bind<IModelFactory<ISemey, SemeyData>>().To<SemeyFactory>().FromResolve();
            Container.Bind<ISerializableModelFactory>().To<SemeyFactory>().FromResolve();

            Container.BindFactory<SemeyModel, SemeyReactivePresenter, SemeyReactivePresenterFactory>();
            Container.BindInterfacesAndSelfTo<SemeyStorage>().AsSingle();
        }
    }
}
