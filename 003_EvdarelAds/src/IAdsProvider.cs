/*
 * Starts an ad request that reports its progress through the given callbacks.
 */
namespace Evdarel.Ads
{
    public interface IAdsProvider
    {
        IAdsRequest RequestAds(AdsCallbacks callbacks);
    }
}
