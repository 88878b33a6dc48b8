/*
 * Registers the session config with Zenject. Its factory builds the model from two ints, a
 * weapon-type list and an int list, and is also exposed through the matching model-factory
 * interface. It adds a presenter factory and one shared storage.
 */
using System.Collections.Generic;
using Evdarel.Rockets;
using Zenject;

namespace Evdarel.Game.Session.Generated
{
    public class GameSessionConfigInstallerBase : Installer<GameSessionConfigInstallerBase>
    {
        public override void InstallBindings()
        {
            // The controller asks for the concrete factory (for its parameterless Create).
            Container.BindFactory<int, int, IList<WeaponType>, IList<int>, GameSessionConfigModel, GameSessionConfigFactory>();
            // Unlike the session and play-time installers, this one does not bind its factory as
            // ISerializableModelFactory.
            Container.Bind<Ralvevik.MVRP.Model.IModelFactory<IGameSessionConfig, int, IList<WeaponType>, IList<int>>>().To<GameSessionConfigFactory>().FromResolve();
            Container.BindFactory<GameSessionConfigModel, GameSessionConfigReactivePresenter, GameSessionConfigReactivePresenterFactory>();
            Container.BindInterfacesAndSelfTo<GameSessionConfigStorage>().AsSingle();
        }
    }
}
