/*
 * Registers the talks model's container bindings: its factory, also exposed under the
 * model-factory interface, its presenter factory and one shared storage.
 */
using System.Collections.Generic;
using Evdarel.GameActions;
using Evdarel.Superpowers;
using Zenject;

namespace Evdarel.Diplomacy.Generated
{
    public class TalksInstallerBase : Installer<TalksInstallerBase>
    {
        public override void InstallBindings()
        {
            // Talks are not saved, so there is no serializable factory binding.
            Container.BindFactory<int, ISuperpower, ISuperpower, IList<ISuperpower>, IGameAction, TalksModel, TalksFactory>();
            // FromResolve hands out the factory bound above, so users of the interface and of the
            // concrete factory share one instance.
            Container.Bind<Ralvevik.MVRP.Model.IModelFactory<ITalks, ISuperpower, ISuperpower, IList<ISuperpower>, IGameAction>>().To<TalksFactory>().FromResolve();
            Container.BindFactory<TalksModel, TalksReactivePresenter, TalksReactivePresenterFactory>();
            Container.BindInterfacesAndSelfTo<TalksStorage>().AsSingle();
        }
    }
}
