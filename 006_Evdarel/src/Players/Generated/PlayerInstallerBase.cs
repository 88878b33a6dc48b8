// ReSharper disable All

using Ralvevik.MVRP.Model;
using Ralvevik.MVRP.Serialization;
using Ralvevik.MVRP.Storage;
using Zenject;
using Evdarel.Superpowers;

namespace Evdarel.Players.Generated
{
    public class PlayerInstallerBase : Installer<PlayerInstallerBase> 
    {
        public override void InstallBindings()
        {
            // Binds a placeholder to create a proper generated BindFactory<TConstruct, TInject1, TInject2, TOut, TFactory>
            Container.BindFactory<int, ISuperpower, PlayerModel, PlayerFactory>();

            // Bind factory
            Container.Bind<IModelFactory<IPlayer, ISuperpower>>().To<PlayerFactory>().FromResolve();
            Container.Bind<ISerializableModelFactory>().To<PlayerFactory>().FromResolve();
            
            // Bind Presenters
            Container.BindFactory<PlayerModel, PlayerReactivePresenter, PlayerReactivePresenterFactory>();
                               
            // Bind storage
            Container.BindInterfacesAndSelfTo<PlayerStorage>().AsSingle();
        }
    }
}
