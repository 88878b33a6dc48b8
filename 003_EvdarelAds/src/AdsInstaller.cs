/*
 * Registers the ad command factories with the Zenject container and binds a provider whose
 * requests report no ad as ready.
 */
using UnityEngine;
using Zenject;

namespace Evdarel.Ads
{
    public sealed class AdsInstaller : MonoInstaller
    {
        [SerializeField] private bool _showAdsInEditor;
        [SerializeField] private ScriptableObjectInstaller _googleAdsInstaller;

        public override void InstallBindings()
        {
            Container.BindFactory<AdsCallbacks, WatchAdsCommand, WatchAdsCommand.Factory>()
                .AsSingle();
            Container.Bind<IAdsCommandFactory>()
                .To<AdsCommandsFactory>()
                .AsSingle();

            Container.BindInterfacesTo<NullAdsProvider>()
                .AsSingle()
                .WithArguments(false);
        }

        private void InstallFreeAds(ScriptableObjectInstaller installer)
        {
            Container.Inject(installer);
            installer.InstallBindings();
            // Decorating after the installer's bindings wraps whatever IAdsProvider it registered,
            // so each request also emits analytics events.
            Container.Decorate<IAdsProvider>().With<AdsAnalyticsDecorator>();
        }
    }
}
