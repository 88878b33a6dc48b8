/*
 * Serializable player progression record; CreateEmpty allocates both lists so callers can add
 * entries and WinsCount can be summed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Evdarel.Data.PersistentData
{
    [Serializable]
    public struct PersistentProgressionData : IPersistentData
    {
        public int GamesPlayed;
        public bool WorldPeaceAchieved;
        public int MaxOpponentsBeaten;
        public int CharactersUnlocked;
        public List<SuperpowerPlayStats> SuperpowerPlayStats;
        public List<string> ConqueringAchievementsUnlocked;
        public bool MailSubmitted;
        public string Faction;

        /// <summary>
        /// Sums WinCount over all recorded superpowers; on a default instance the list is null and
        /// Sum throws, so build instances with CreateEmpty.
        /// </summary>
        public int WinsCount => SuperpowerPlayStats.Sum(a => a.WinCount);

        public static PersistentProgressionData CreateEmpty()
            => new PersistentProgressionData {
                SuperpowerPlayStats = new List<SuperpowerPlayStats>(),
                ConqueringAchievementsUnlocked = new List<string>(),
            };
    }
}
