/*
 * Zenject bindings for defenders. The model factory is bound once and exposed through both the
 * model-factory and serializable-factory interfaces, alongside the presenter factory and a single
 * defender storage.
 */
using Zenject;

namespace Evdarel.Rockets.Defenders.Generated
{
    /// <summary>
    /// <para><b>Auto-generated File</b></para>
    /// </summary>
    public class DefenderInstallerBase : Installer<DefenderInstallerBase>
    {
        public override void InstallBindings()
        {
            Container.BindFactory<int, DefenderInitializationData, DefenderModel, DefenderFactory>();
            // FromResolve points this interface at the DefenderFactory bound above instead of
            // creating a separate factory binding.
            Container.Bind<Ralvevik.MVRP.Model.IModelFactory<IDefender, DefenderInitializationData>>().To<DefenderFactory>().FromResolve();
            Container.Bind<Ralvevik.MVRP.Serialization.ISerializableModelFactory>().To<DefenderFactory>().FromResolve();
            Container.BindFactory<DefenderModel, DefenderReactivePresenter, DefenderReactivePresenterFactory>();
            // AsSingle gives one shared DefenderStorage for all its interfaces.
            Container.BindInterfacesAndSelfTo<DefenderStorage>().AsSingle();
        }
    }
}
