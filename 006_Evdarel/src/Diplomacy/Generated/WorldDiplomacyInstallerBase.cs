/*
 * Registers the world diplomacy model's bindings. Its factory takes only the id, and both factory
 * interfaces resolve to that one factory.
 */
using Zenject;

namespace Evdarel.Diplomacy.Generated
{
    public class WorldDiplomacyInstallerBase : Installer<WorldDiplomacyInstallerBase>
    {
        public override void InstallBindings()
        {
            Container.BindFactory<int, WorldDiplomacyModel, WorldDiplomacyFactory>();
            Container.Bind<Ralvevik.MVRP.Model.IModelFactory<IWorldDiplomacy>>().To<WorldDiplomacyFactory>().FromResolve();
            Container.Bind<Ralvevik.MVRP.Serialization.ISerializableModelFactory>().To<WorldDiplomacyFactory>().FromResolve();
            Container.BindFactory<WorldDiplomacyModel, WorldDiplomacyReactivePresenter, WorldDiplomacyReactivePresenterFactory>();
            // AsSingle gives one storage instance, shared by the class and all of its interfaces.
            Container.BindInterfacesAndSelfTo<WorldDiplomacyStorage>().AsSingle();
        }
    }
}
