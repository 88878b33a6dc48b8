/*
 * Binds one PlayerProgressionTracker instance under its own type and all its interfaces, created
 * eagerly rather than on first request.
 */
using JetBrains.Annotations;
using Zenject;

namespace Evdarel.Progression
{
    [UsedImplicitly]
    public sealed class ProgressionInstaller : Installer<ProgressionInstaller>
    {
        public override void InstallBindings()
        {
            Container.BindInterfacesAndSelfTo<PlayerProgressionTracker>().AsSingle().NonLazy();
        }
    }
}
