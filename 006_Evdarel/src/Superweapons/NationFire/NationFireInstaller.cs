/*
 * Registers the nation fire feature with Zenject. It installs the generated base bindings, binds
 * the controller as a singleton under its interfaces and itself, and binds a memory pool of fire
 * views made from the serialized prefab.
 */
using Evdarel.Superweapons.NationFire.Generated;
using UnityEngine;
using Zenject;

namespace Evdarel.Superweapons.NationFire
{
    public sealed class NationFireInstaller : MonoInstaller<NationFireInstaller>
    {
        [SerializeField] private NationFireView _view;

        public override void InstallBindings()
        {
            NationFireInstallerBase.Install(Container);

            Container.BindInterfacesAndSelfTo<NationsFireController>().AsSingle();

            // Each fire view receives every ParticleSystem found under it, and this binding
            // applies to no other consumer.
            Container.Bind<ParticleSystem>().FromComponentsInChildren()
                     .WhenInjectedInto<NationFireView>();

            // WithInitialSize(3) makes three views from the _view prefab up front.
            Container.BindFactory<NationFireView, NationFireView.Factory>()
                     .FromMonoPoolableMemoryPool(x => x
                                                      .WithInitialSize(3)
                                                      .FromComponentInNewPrefab(_view));
        }
    }
}
