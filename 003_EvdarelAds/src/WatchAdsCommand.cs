/*
 * Command that shows an ad and can run only while its current request is ready. It holds one
 * request at a time: each execution shows that request and immediately asks the provider for a new
 * one. Each request's readiness changes are relayed on the main thread as can-execute
 * notifications.
 */
using Ralvevik.MVRP.Command;
using JetBrains.Annotations;
using UniRx;
using Zenject;

namespace Evdarel.Ads
{
    [UsedImplicitly]
    public sealed class WatchAdsCommand : Command
    {
        private readonly IAdsProvider _adsProvider;
        private readonly AdsCallbacks _adsCallbacks;
        private IAdsRequest _adsRequest;

        public WatchAdsCommand(IAdsProvider adsProvider, AdsCallbacks adsCallbacks)
        {
            _adsProvider = adsProvider;
            _adsCallbacks = adsCallbacks;
            _adsRequest = CreateNewAdsRequest();
        }

        public override bool CanExecute()
        {
            return _adsRequest.IsReady.Value;
        }

        protected override void ExecuteImpl()
        {
            _adsRequest.ShowAds();
            // Replacing the request after showing it makes later CanExecute calls reflect the new
            // request's readiness.
            _adsRequest = CreateNewAdsRequest();
        }

        private IAdsRequest CreateNewAdsRequest()
        {
            var adsRequest = _adsProvider.RequestAds(_adsCallbacks);
            // UniRx reactive properties emit their current value when subscribed, so a
            // notification also fires as soon as each request is created.
            adsRequest.IsReady
                .ObserveOnMainThread()
                .Subscribe(_ => NotifyCanExecuteChanged());

            return adsRequest;
        }

        [UsedImplicitly]
        public class Factory : PlaceholderFactory<AdsCallbacks, WatchAdsCommand>
        {
        }
    }
}
