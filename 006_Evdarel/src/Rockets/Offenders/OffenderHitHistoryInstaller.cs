/*
 * Zenject installer that runs the generated hit-history bindings first. It then binds the
 * controller as one eagerly created instance under its interfaces and its own type.
 */
using Evdarel.Rockets.Offenders.Generated;
using Zenject;

namespace Evdarel.Rockets.Offenders
{
    public sealed class OffenderHitHistoryInstaller : Installer<OffenderHitHistoryInstaller>
    {
        public override void InstallBindings()
        {
            OffendersHitHistoryInstallerBase.Install(base.Container);
            base.Container.BindInterfacesAndSelfTo<OffendersHitHistoryController>().AsSingle().NonLazy();
        }
    }
}
