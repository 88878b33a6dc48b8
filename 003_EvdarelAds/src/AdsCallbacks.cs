/*
 * Holds the delegates an ad request calls on start, reward and finish, plus the finish outcome.
 */
using System;

namespace Evdarel.Ads
{
    public struct AdsCallbacks
    {
        public Action AdsStart;
        public Action<AdsFinishStatus> AdsFinish;
        public Action AdsReward;
    }

    public enum AdsFinishStatus
    {
        Ok,
        Failure
    }
}
