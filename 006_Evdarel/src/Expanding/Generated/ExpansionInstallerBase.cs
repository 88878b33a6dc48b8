/*
 * Registers the expansion bindings: the factory, reachable as itself, as the model-factory
 * interface and as a serializable factory, followed by the presenter factory and a single storage.
 */
using Evdarel.GameActions;
using Evdarel.Nations;
using Zenject;

namespace Evdarel.Expanding.Generated
{
    public class ExpansionInstallerBase : Installer<ExpansionInstallerBase>
    {
        public override void InstallBindings()
        {
            Container.BindFactory<int, INation, IGameAction, int, int, ExpansionModel, ExpansionFactory>();
            Container.Bind<Ralvevik.MVRP.Model.IModelFactory<IExpansion, INation, IGameAction, int, int>>().To<ExpansionFactory>().FromResolve();
            // Without this binding, expansions would be left out of the ISerializableModelFactory
            // set.
            Container.Bind<Ralvevik.MVRP.Serialization.ISerializableModelFactory>().To<ExpansionFactory>().FromResolve();
            Container.BindFactory<ExpansionModel, ExpansionReactivePresenter, ExpansionReactivePresenterFactory>();
            Container.BindInterfacesAndSelfTo<ExpansionStorage>().AsSingle();
        }
    }
}
