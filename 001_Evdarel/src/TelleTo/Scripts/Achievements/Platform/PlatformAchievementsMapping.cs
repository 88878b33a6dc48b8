/*
 * Editor-configured asset that translates a game-side achievement id into its platform id by
 * looking it up in a serialized list of id pairs.
 */
using System;
using System.Collections.Generic;
using Evdarel.Achievements;
using Evdarel.Achievements.Platform;
using UnityEngine;

namespace Evdarel.TelleTo.Scripts.Achievements.Platform
{
    [CreateAssetMenu(menuName = "FS/Achievements/Platform mapping")]
    public sealed class PlatformAchievementsMapping : ScriptableObject
    {
        /// <summary>
        /// Searched from the start, so if a game id appears twice the first entry wins.
        /// </summary>
        [SerializeField] private List<IdsMapping> _mapping;

        public string GetPlatformId(string gameId)
        {
            int i = _mapping.FindIndex((item) => item.GameId == gameId);
            if (i < 0)
            {
                Debug.LogError("Platform achievement for id " + gameId + " wasn't found in " + this.name);
                // An unmapped id logs an error and returns an empty string rather than throwing.
                return string.Empty;
            }

            return _mapping[i].PlatformId;
        }

        [Serializable]
        private struct IdsMapping
        {
            [SerializeField] private string _gameId;
            [SerializeField] private string _platformId;

            public string GameId => _gameId;

            public string PlatformId => _platformId;
        }
    }
}
