/*
 * Zenject installer for spatial target actions. A single factory builds SpatialTargetActionModel
 * from an id plus initialization data. It is exposed both as the typed model factory and as
 * ISerializableModelFactory. A presenter factory and a single storage complete the wiring.
 */
using Zenject;

namespace Evdarel.SpatialTargetActions.Generated
{
    public class SpatialTargetActionInstallerBase : Installer<SpatialTargetActionInstallerBase>
    {
        public override void InstallBindings()
        {
            // Model Bindings
            Container.BindFactory<int, SpatialTargetActionInitializationData, SpatialTargetActionModel, SpatialTargetActionFactory>();
            Container.Bind<Ralvevik.MVRP.Model.IModelFactory<ISpatialTargetAction, SpatialTargetActionInitializationData>>().To<SpatialTargetActionFactory>().FromResolve();
            Container.Bind<Ralvevik.MVRP.Serialization.ISerializableModelFactory>().To<SpatialTargetActionFactory>().FromResolve();

            Container.BindFactory<SpatialTargetActionModel, SpatialTargetActionReactivePresenter, SpatialTargetActionReactivePresenterFactory>();
            
            // Storage Bindings
            Container.BindInterfacesAndSelfTo<SpatialTargetActionStorage>().AsSingle();
        }
    }
}
