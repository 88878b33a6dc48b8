/*
 * Equality comparer for AnalyticsEventID that compares with == and hashes the value cast to int,
 * so equal IDs always hash alike.
 */
using System.Collections.Generic;

using Evdarel.Analytics.API;

namespace Evdarel.Analytics
{
    public class AnalyticsEventIDComparer : IEqualityComparer<AnalyticsEventID>
    {
        public bool Equals(AnalyticsEventID x, AnalyticsEventID y)
        {
            return x == y;
        }

        public int GetHashCode(AnalyticsEventID obj)
        {
            return (int) obj;
        }
    }
}
