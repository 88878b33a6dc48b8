using System;
using System.Collections.Generic;
using UnityEngine;

namespace Evdarel.Analytics.AdjustAnalytics
{
    /// <summary>
    /// Adjust token of one event, plus one token per superpower id for events sent with game data.
    /// </summary>
    [Serializable]
    public sealed class AdjustEventToken
    {
        [SerializeField] private string _eventToken;
        [SerializeField] private List<string> _superpowerTokens = new List<string>();

        public string EventToken => _eventToken;

        /// <summary>
        /// An id with no token gives null; AdjustEvent then carries no token.
        /// </summary>
        public string GetSuperPowerToken(int superpowerId) =>
            superpowerId >= 0 && superpowerId < _superpowerTokens.Count ? _superpowerTokens[superpowerId] : null;
    }
}
