/*
 * Binds the offenders' hit history into a Zenject container: model and presenter factories, and
 * one storage shared under its interfaces and its own type.
 */
using Zenject;

namespace Evdarel.Rockets.Offenders.Generated
{
    public class OffendersHitHistoryInstallerBase : Installer<OffendersHitHistoryInstallerBase>
    {
        public override void InstallBindings()
        {
            Container.BindFactory<int, OffendersHitHistoryModel, OffendersHitHistoryFactory>();
            // FromResolve hands out the factory bound above rather than creating a second
            // instance.
            Container.Bind<Ralvevik.MVRP.Model.IModelFactory<IOffendersHitHistory>>().To<OffendersHitHistoryFactory>().FromResolve();
            Container.Bind<Ralvevik.MVRP.Serialization.ISerializableModelFactory>().To<OffendersHitHistoryFactory>().FromResolve();
            Container.BindFactory<OffendersHitHistoryModel, OffendersHitHistoryReactivePresenter, OffendersHitHistoryReactivePresenterFactory>();
            Container.BindInterfacesAndSelfTo<OffendersHitHistoryStorage>().AsSingle();
        }
    }
}
