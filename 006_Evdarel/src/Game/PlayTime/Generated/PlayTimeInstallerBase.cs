/*
 * Registers the play-time pieces with Zenject: a factory that builds the model from an integer id,
 * shared through FromResolve with its model-factory and serializable-factory interfaces, a
 * presenter factory, and one storage instance served for its own type and all its interfaces.
 */
using Zenject;

namespace Evdarel.Game.PlayTime.Generated
{
    public class PlayTimeInstallerBase : Installer<PlayTimeInstallerBase>
    {
        public override void InstallBindings()
        {
            Container.BindFactory<int, PlayTimeModel, PlayTimeFactory>();
            Container.Bind<Ralvevik.MVRP.Model.IModelFactory<IPlayTime>>().To<PlayTimeFactory>().FromResolve();
            Container.Bind<Ralvevik.MVRP.Serialization.ISerializableModelFactory>().To<PlayTimeFactory>().FromResolve();
            Container.BindFactory<PlayTimeModel, PlayTimeReactivePresenter, PlayTimeReactivePresenterFactory>();
            Container.BindInterfacesAndSelfTo<PlayTimeStorage>().AsSingle();
        }
    }
}
