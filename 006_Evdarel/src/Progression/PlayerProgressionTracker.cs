/*
 * Records match outcomes and conquer achievements in persistent progression data, and raises
 * ProgressionUpdated after each write. Both submit methods follow the same cycle: read the whole
 * record through the injected data access, change fields, write it back, then notify subscribers.
 * Per-superpower statistics live in a list matched by superpower name. An existing entry is
 * updated in place and a missing one is appended.
 */
using System;
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.Data.PersistentData;
using JetBrains.Annotations;
using UnityEngine;

namespace Evdarel.Progression
{
    [UsedImplicitly]
    public sealed class PlayerProgressionTracker : IProgressionNotifier
    {
        private readonly IPersistentDataAccess<PersistentProgressionData> _persistentDataAccess;
        
        public event Action ProgressionUpdated;

        public PlayerProgressionTracker(IPersistentDataAccess<PersistentProgressionData> persistentDataAccess)
        {
            _persistentDataAccess = persistentDataAccess.AssertNotNull();
        }

        public void SubmitMatchResult(Game.MatchResult result)
        {
            // Win and TrueWin are separate results, so a TrueWin does not count as a normal
            // victory here.
            bool victory = result.Result == Game.GameResult.Win;
            bool true_victory = result.Result == Game.GameResult.TrueWin;

            var progression = _persistentDataAccess.Read();

            // A TrueWin only sets WorldPeaceAchieved. It adds no played game, opponents record,
            // unlocked character or superpower stats.
            progression.GamesPlayed += true_victory ? 0 : 1;
            progression.WorldPeaceAchieved |= true_victory;
            // Only a Win can raise the record. For example, a win against 3 opponents with a
            // stored 5 keeps 5, and against 7 stores 7.
            progression.MaxOpponentsBeaten = victory ? Mathf.Max(progression.MaxOpponentsBeaten, result.OpponentsCount) : progression.MaxOpponentsBeaten;
            progression.CharactersUnlocked += victory ? 1 : 0;
            if (true_victory == false)
            {
                int index = progression.SuperpowerPlayStats.FindIndex(stats => stats.SuperpowerName == result.SuperpowerName);
                // An index of -1 means this superpower has no stats yet, so a fresh entry named
                // after it is built.
                var addedResults = index >= 0 ? progression.SuperpowerPlayStats[index] : new SuperpowerPlayStats { SuperpowerName = result.SuperpowerName };

                addedResults.PlayCount++;
                addedResults.WinCount += victory ? 1 : 0;
                // WonHardcore latches: once true it stays true, because |= never clears it.
                addedResults.WonHardcore |= victory && result.IsHardcore;

                PutItemBackToList(progression.SuperpowerPlayStats, addedResults, index);
            }

            _persistentDataAccess.Write(progression);
            ProgressionUpdated?.Invoke();
        }

        public void SubmitConquerAchievement(string superpowerName)
        {
            var progression = _persistentDataAccess.Read();
            if (!progression.ConqueringAchievementsUnlocked.Contains(superpowerName))
            {
                progression.ConqueringAchievementsUnlocked.Add(superpowerName);
            }
            // The record is written and subscribers are notified even when the name was already
            // present.
            _persistentDataAccess.Write(progression);
            ProgressionUpdated?.Invoke();
        }

        /// <summary>
        /// Replaces the element at index when index is non-negative, otherwise appends. The index
        /// must come from a lookup in the same list.
        /// </summary>
        private static void PutItemBackToList<T>(System.Collections.Generic.List<T> list, T item, int index)
        {
            if (index >= 0)
            {
                list[index] = item;
            }
            else
            {
                list.Add(item);
            }
        }
    }
}
