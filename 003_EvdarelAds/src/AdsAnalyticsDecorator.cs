/*
 * Wraps another ad provider so that each ad request also reports to analytics. Before forwarding a
 * request, it adds handlers to the start and finish callbacks. These handlers fire an analytics
 * event when the ad starts, and an end or error event when it finishes.
 */
using Ralvevik.BlindUtilities.DebugUtilities;
using JetBrains.Annotations;
using Evdarel.Analytics.API;

namespace Evdarel.Ads
{
    [UsedImplicitly]
    public sealed class AdsAnalyticsDecorator : IAdsProvider
    {
        private readonly IAdsProvider _provider;
        private readonly IAnalyticsApi _analyticsApi;

        public AdsAnalyticsDecorator(IAdsProvider adsProvider, IAnalyticsApi analyticsApi)
        {
            _provider = adsProvider.AssertNotNull();
            _analyticsApi = analyticsApi.AssertNotNull();
        }

        public IAdsRequest RequestAds(AdsCallbacks callbacks)
        {
            // AdsCallbacks is a struct, so these handlers are added to a local copy. They reach
            // the inner provider only because that modified copy is what gets passed on, and the
            // caller's own value stays unchanged.
            callbacks.AdsStart += OnAdsStarted;
            callbacks.AdsFinish += OnAdsFinished;

            return _provider.RequestAds(callbacks);
        }

        private void OnAdsStarted()
        {
            _analyticsApi.TriggerEvent(AnalyticsEventID.AdsStarted);
        }

        private void OnAdsFinished(AdsFinishStatus status)
        {
            // Any status other than Ok is reported as an error event.
            _analyticsApi.TriggerEvent(status == AdsFinishStatus.Ok
                ? AnalyticsEventID.AdsEnded
                : AnalyticsEventID.AdsError);
        }
    }
}
