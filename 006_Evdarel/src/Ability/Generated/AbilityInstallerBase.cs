/*
 * Registers ability wiring in the Zenject container. One AbilityFactory binding backs both the
 * IModelFactory and ISerializableModelFactory contracts through FromResolve, presenters get their
 * own factory, and AbilityStorage is one shared instance bound under its interfaces and itself.
 */
namespace Evdarel.Ability.Generated
{
    using Ralvevik.MVRP.Model;
    using Ralvevik.MVRP.Serialization;
    using Zenject;

    public class AbilityInstallerBase : Installer<AbilityInstallerBase>
    {
        public override void InstallBindings()
        {
            Container.BindFactory<int, int, AbilityModel, AbilityFactory>();
            Container.Bind<IModelFactory<IAbility, int>>().To<AbilityFactory>().FromResolve();
            Container.Bind<ISerializableModelFactory>().To<AbilityFactory>().FromResolve();
            Container.BindFactory<AbilityModel, AbilityReactivePresenter, AbilityReactivePresenterFactory>();
            Container.BindInterfacesAndSelfTo<AbilityStorage>().AsSingle();
        }
    }
}
