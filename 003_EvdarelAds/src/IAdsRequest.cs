/*
 * A disposable ad request whose readiness can be observed and that can then be shown.
 */
using System;
using UniRx;

namespace Evdarel.Ads
{
    public interface IAdsRequest : IDisposable
    {
        IReadOnlyReactiveProperty<bool> IsReady { get; }

        void ShowAds();
    }
}
