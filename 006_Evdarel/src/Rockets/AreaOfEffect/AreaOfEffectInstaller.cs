/*
 * Registers area-of-effect bindings in the Zenject container: generated area and handler bindings,
 * the controller, and the property serialization factory for areas.
 */
using Evdarel.Rockets.AreaOfEffect.Generated;
using Evdarel.Serialization;
using JetBrains.Annotations;
using Zenject;

namespace Evdarel.Rockets.AreaOfEffect
{
    [UsedImplicitly]
    public sealed class AreaOfEffectInstaller : Installer<AreaOfEffectInstaller>
    {
        public override void InstallBindings()
        {
            AreaOfEffectInstallerBase.Install(Container);
            AreaOfEffectHandlerInstallerBase.Install(Container);
            // NonLazy builds the controller when the container starts, so its storage events and
            // update subscription exist before any area or offender is added.
            Container.BindInterfacesAndSelfTo<AreaOfEffectController>().AsSingle().NonLazy();
            Container.BindPropertySerializationFactory<AreaOfEffectPropertySerializationFactory, IAreaOfEffect>();
        }
    }
}
