/*
 * Zenject bindings for cities: the model factory, the same factory resolved again under its two
 * interfaces, the presenter factory, and the single storage.
 */
using Zenject;

namespace Evdarel.Cities.Generated
{
    public class CityInstallerBase : Installer<CityInstallerBase>
    {
        public override void InstallBindings()
        {
            Container.BindFactory<int, int, CityModel, CityFactory>();
            Container.Bind<Ralvevik.MVRP.Model.IModelFactory<ICity, int>>().To<CityFactory>().FromResolve();
            Container.Bind<Ralvevik.MVRP.Serialization.ISerializableModelFactory>().To<CityFactory>().FromResolve();
            Container.BindFactory<CityModel, CityReactivePresenter, CityReactivePresenterFactory>();
            Container.BindInterfacesAndSelfTo<CityStorage>().AsSingle();
        }
    }
}
