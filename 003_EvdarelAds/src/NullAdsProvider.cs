/*
 * Supplies ad requests that show nothing. Each request's readiness is fixed by the constructor
 * flag. Showing a request synchronously runs the start callback, then the reward callback only
 * when the request is ready, then a finish with Ok.
 */
using JetBrains.Annotations;
using UniRx;
using UnityEngine;

namespace Evdarel.Ads
{
    [UsedImplicitly]
    public sealed class NullAdsProvider : IAdsProvider
    {
        private readonly bool _isAdsAvailable;

        public NullAdsProvider(bool isAdsAvailable)
        {
            _isAdsAvailable = isAdsAvailable;
        }

        public IAdsRequest RequestAds(AdsCallbacks callbacks)
        {
            return new NullAdsRequest(callbacks, _isAdsAvailable);
        }

        private class NullAdsRequest : IAdsRequest
        {
            private readonly AdsCallbacks _callbacks;

            public IReadOnlyReactiveProperty<bool> IsReady { get; }

            public NullAdsRequest(AdsCallbacks callbacks, bool isAdsAvailable)
            {
                _callbacks = callbacks;
                // The property is never set again, so subscribers only ever receive this initial
                // value.
                IsReady = new BoolReactiveProperty(isAdsAvailable);
            }

            public void ShowAds()
            {
                _callbacks.AdsStart?.Invoke();
                
                // When the request is not ready, no reward is given, yet finish still reports Ok.
                if (IsReady.Value)
                {
                    _callbacks.AdsReward?.Invoke();
                }
                
                _callbacks.AdsFinish?.Invoke(AdsFinishStatus.Ok);
            }

            //no-op//
            public void Dispose()
            {
            }
        }
    }
}
