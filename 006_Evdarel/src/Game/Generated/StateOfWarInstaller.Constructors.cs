/*
 * Registers the state-of-war model factory, which takes two ints, and exposes that same binding as
 * IModelFactory<IStateOfWar, int> and ISerializableModelFactory through FromResolve. It then adds
 * the presenter factory and a single storage bound to its interfaces and its own type.
 */
using Zenject;
using Ralvevik.MVRP.Model;
using Ralvevik.MVRP.Storage;
using Ralvevik.MVRP.Serialization;

namespace Evdarel.Game.Generated
{
    public class StateOfWarInstallerBase : Installer<StateOfWarInstallerBase>
    {
        public override void InstallBindings()
        {
            Container.BindFactory<int, int, StateOfWarModel, StateOfWarFactory>();
            Container.Bind<IModelFactory<IStateOfWar, int>>().To<StateOfWarFactory>().FromResolve();
            Container.Bind<ISerializableModelFactory>().To<StateOfWarFactory>().FromResolve();

            Container.BindFactory<StateOfWarModel, StateOfWarReactivePresenter, StateOfWarReactivePresenterFactory>();
            Container.BindInterfacesAndSelfTo<StateOfWarStorage>().AsSingle();
        }
    }
}
