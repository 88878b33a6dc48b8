/*
 * Registers the Iron Dome types with the Zenject container. It binds a factory that builds
 * IronDomeModel from two ints and an area of effect, exposes that factory under two interfaces,
 * and binds the presenter factory and one shared storage.
 */
using Ralvevik.MVRP.Serialization;
using Zenject;
using Ralvevik.MVRP.Model;
using Evdarel.Rockets.AreaOfEffect;

namespace Evdarel.Superweapons.IronDome.Generated
{
    public class IronDomeInstallerBase : Installer<IronDomeInstallerBase>
    {
        public override void InstallBindings()
        {
            Container.BindFactory<int, int, IAreaOfEffect, IronDomeModel, IronDomeFactory>();
            // FromResolve reuses the factory bound above, so both interfaces reach the same
            // instance instead of separate factories.
            Container.Bind<IModelFactory<IIronDome, int, IAreaOfEffect>>().To<IronDomeFactory>().FromResolve();
            Container.Bind<ISerializableModelFactory>().To<IronDomeFactory>().FromResolve();
            Container.BindFactory<IronDomeModel, IronDomeReactivePresenter, IronDomeReactivePresenterFactory>();
            Container.BindInterfacesAndSelfTo<IronDomeStorage>().AsSingle();
        }
    }
}
