/*
 * Binds the pause model factory, which takes an int id, and exposes it as
 * IModelFactory<IGameplayPause> through FromResolve for GameplayPauseController. It then registers
 * the presenter factory and a single pause storage.
 */
using Zenject;
using Ralvevik.MVRP.Model;
using Ralvevik.MVRP.Storage;

namespace Evdarel.Game.Pause.Generated
{
    public class GameplayPauseInstallerBase : Installer<GameplayPauseInstallerBase>
    {
        public override void InstallBindings()
        {
            Container.BindFactory<int, GameplayPauseModel, GameplayPauseFactory>();
            Container.Bind<IModelFactory<IGameplayPause>>().To<GameplayPauseFactory>().FromResolve();

            Container.BindFactory<GameplayPauseModel, GameplayPauseReactivePresenter, GameplayPauseReactivePresenterFactory>();
            Container.BindInterfacesAndSelfTo<GameplayPauseStorage>().AsSingle();
        }
    }
}
