/*
 * Registers the game action types with the Zenject container: a factory creating GameActionModel
 * from id, owner, duration, type, inner actions and child flag, a presenter factory, and one
 * storage instance.
 */
using System.Collections.Generic;
using Ralvevik.MVRP.Model;
using Ralvevik.MVRP.Serialization;
using Evdarel.GameActions;
using Zenject;

namespace Evdarel.GameActions.Generated
{
    public class GameActionInstallerBase : Installer<GameActionInstallerBase>
    {
        public override void InstallBindings()
        {
            Container
                .BindFactory<int, int, float, GameActionType, IList<IGameAction>, bool, GameActionModel, GameActionFactory>()
                ;
                // Both model factory interfaces resolve to the GameActionFactory bound above, so
                // they share that binding rather than making new ones.
                Container.Bind<IModelFactory<IGameAction, int, float, GameActionType, IList<IGameAction>, bool>>()
                    .To<GameActionFactory>()
                    .FromResolve();
    
    
                
                Container.Bind<ISerializableModelFactory>()
                    .To<GameActionFactory>()
                    .FromResolve();
    
            Container
                .BindFactory<GameActionModel, GameActionReactivePresenter, GameActionReactivePresenterFactory>()
                ;
    
            // The storage is a single instance, reachable through itself and each interface it
            // implements.
            Container
                .BindInterfacesAndSelfTo<GameActionStorage>()
                .AsSingle();
                ;
        }
    }
}
