/*
 * Creates ad commands, and can also make one that reports an analytics event on execution.
 */
using Ralvevik.MVRP.Command;
using Evdarel.Analytics.API;
using Zenject;

namespace Evdarel.Ads
{
    public interface IAdsCommandFactory : IFactory<AdsCallbacks, ICommand>
    {
        ICommand Create(AnalyticsEventID eventID, AdsCallbacks callbacks);
    }
}
