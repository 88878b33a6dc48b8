/*
 * Registers the country bindings in Zenject: one CountryFactory serves both the model-factory and
 * serializable-factory interfaces through FromResolve, presenters come from
 * CountryReactivePresenterFactory, and a single CountryStorage is bound to its interfaces and
 * itself.
 */
using UnityEngine;
using Zenject;

namespace Evdarel.Countries.Generated
{

    public class CountryInstallerBase : Installer<CountryInstallerBase>
    {
        public override void InstallBindings()
        {
            Container.BindFactory<int, int, Vector3, float, CountryModel, CountryFactory>();
            Container.Bind<Ralvevik.MVRP.Model.IModelFactory<ICountry, int, Vector3, float>>().To<CountryFactory>().FromResolve();
            Container.Bind<Ralvevik.MVRP.Serialization.ISerializableModelFactory>().To<CountryFactory>().FromResolve();
            Container.BindFactory<CountryModel, CountryReactivePresenter, CountryReactivePresenterFactory>();
            Container.BindInterfacesAndSelfTo<CountryStorage>().AsSingle();
        }
    }


}
