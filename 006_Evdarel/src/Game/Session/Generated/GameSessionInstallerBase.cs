/*
 * Registers the game session with Zenject: an id-taking model factory that FromResolve shares with
 * the model-factory and serializable-factory interfaces, a presenter factory, and one storage
 * instance served for its own type and all its interfaces.
 */
using Zenject;

namespace Evdarel.Game.Session.Generated
{
    public class GameSessionInstallerBase : Installer<GameSessionInstallerBase>
    {
        public override void InstallBindings()
        {
            Container.BindFactory<int, GameSessionModel, GameSessionFactory>();
            Container.Bind<Ralvevik.MVRP.Model.IModelFactory<IGameSession>>().To<GameSessionFactory>().FromResolve();
            Container.Bind<Ralvevik.MVRP.Serialization.ISerializableModelFactory>().To<GameSessionFactory>().FromResolve();
            Container.BindFactory<GameSessionModel, GameSessionReactivePresenter, GameSessionReactivePresenterFactory>();
            Container.BindInterfacesAndSelfTo<GameSessionStorage>().AsSingle();
        }
    }
}
