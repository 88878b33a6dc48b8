/*
 * Registers the nation model factory with Zenject and exposes it under two interfaces, then binds
 * a presenter factory and a single shared nation storage.
 */
using Ralvevik.MVRP.Model;
using Ralvevik.MVRP.Serialization;
using Zenject;

namespace Evdarel.Nations.Generated
{
    public class NationInstallerBase : Installer<NationInstallerBase>
    {
        public override void InstallBindings()
        {
            Container.BindFactory<int, Evdarel.Countries.ICountry, NationSilos, int, NationModel, NationFactory>();
            // FromResolve hands out the NationFactory already bound above instead of building a
            // separate instance for each interface.
            Container.Bind<IModelFactory<INation, Evdarel.Countries.ICountry, NationSilos, int>>().To<NationFactory>().FromResolve();
            Container.Bind<ISerializableModelFactory>().To<NationFactory>().FromResolve();
            Container.BindFactory<NationModel, NationReactivePresenter, NationReactivePresenterFactory>();
            Container.BindInterfacesAndSelfTo<NationStorage>().AsSingle();
        }
    }
}
