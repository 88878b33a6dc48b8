/*
 * Installs the generated pause bindings first, then binds the controller as a non-lazy singleton
 * to its interfaces, so Zenject builds it at startup and calls its Initialize and Dispose.
 */
using Evdarel.Game.Pause.Generated;
using JetBrains.Annotations;
using Zenject;

namespace Evdarel.Game.Pause
{
    [UsedImplicitly]
    public sealed class GameplayPauseInstaller : Installer<GameplayPauseInstaller>
    {
        public override void InstallBindings()
        {
            GameplayPauseInstallerBase.Install(Container);
            Container.BindInterfacesAndSelfTo<GameplayPauseController>().AsSingle().NonLazy();
        }
    }
}
