/*
 * Serialized Adjust app token plus a list that pairs events with their tokens. TryGetValue finds
 * the pair for an event by a linear search.
 */
using System;
using System.Collections.Generic;
using Evdarel.Analytics.API;
using UnityEngine;

namespace Evdarel.Analytics.AdjustAnalytics
{
    /// <summary>
    /// Adjust tokens by event; events left out are not sent to Adjust.
    /// </summary>
    [CreateAssetMenu(menuName = "FS/Analytics/Adjust tokens")]
    public sealed class AdjustTokenData : ScriptableObject
    {
        [SerializeField] private string _appToken;
        [SerializeField] private List<Entry> _tokens = new List<Entry>();

        public string AppToken => _appToken;

        public bool TryGetValue(AnalyticsEventID eventID, out AdjustEventToken token)
        {
            // The first entry for the event wins. A missing event gives a null token and false.
            int i = _tokens.FindIndex(entry => entry.EventID == eventID);
            token = i >= 0 ? _tokens[i].Token : null;
            return i >= 0;
        }

        /// <summary>
        /// A serializable struct in a list is used because Unity does not serialize dictionaries.
        /// </summary>
        [Serializable]
        private struct Entry
        {
            public AnalyticsEventID EventID;
            public AdjustEventToken Token;
        }
    }
}
