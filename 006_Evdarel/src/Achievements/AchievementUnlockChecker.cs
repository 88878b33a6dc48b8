/*
 * Decides whether each achievement is unlocked and, where it can be measured, how far along it is.
 * The public entry point switches on the achievement type. Each type reads either the saved
 * progression data, a requirement table in the achievements database selected by the index's data
 * index, or the superweapon unlock state. Counted goals return an AchievementProgress pair of
 * current and required values. Yes/no goals return AchievementProgress.NonApplicable. The checker
 * keeps no state of its own, so it gives the same answer for the same data on every call.
 */
using System;
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.Achievements.Unlocks;
using Evdarel.Data.PersistentData;
using Evdarel.Superpowers;
using Evdarel.Superweapons;
using JetBrains.Annotations;

namespace Evdarel.Achievements
{
    [UsedImplicitly]
    public sealed class AchievementUnlockChecker
    {
        /// <summary>
        /// Superpower name that a play-matches requirement uses to mean games played with any
        /// superpower, counted through GamesPlayed rather than per-superpower stats.
        /// </summary>
        private const string ANY_SUPERPOWER = "Any";

        private readonly IAchievementsDatabase _database;
        private readonly ISuperpowersReader _superpowersReader;
        private readonly IUnlocksMonitor _unlocksMonitor;
        private readonly ISuperweaponsProvider _superweaponsProvider;

        public AchievementUnlockChecker(IAchievementsDatabase database, ISuperpowersReader superpowersReader,
            ISuperweaponsProvider superweaponsProvider, IUnlocksMonitor unlocksMonitor)
        {
            _unlocksMonitor = unlocksMonitor.AssertNotNull();
            _superweaponsProvider = superweaponsProvider.AssertNotNull();
            _database = database.AssertNotNull();
            _superpowersReader = superpowersReader.AssertNotNull();
        }

        public bool IsAchievementUnlocked(AchievementIndex index, PersistentProgressionData persistentProgressionData)
        {
            return IsAchievementUnlocked(index, persistentProgressionData, out _);
        }

        /// <summary>
        /// Every branch assigns progress before returning, including the fallback for unhandled
        /// types, so callers can always read it after the call.
        /// </summary>
        public bool IsAchievementUnlocked(AchievementIndex index, PersistentProgressionData progressionData, out AchievementProgress progress)
        {
            switch (index.Type)
            {
                case AchievementType.PlayMatches:
                    return IsPlayMatchesUnlocked(index, progressionData, out progress);

                case AchievementType.WinAgainst:
                    progress = AchievementProgress.NonApplicable;
                    // Threshold check: a requirement value of 5 unlocks once MaxOpponentsBeaten
                    // reaches 5 or more.
                    return progressionData.MaxOpponentsBeaten >= _database.WinAgainstAchievements[index.DataIndex];

                case AchievementType.ConquerCountries:
                    progress = AchievementProgress.NonApplicable;
                    ConquerRequirement requirement = _database.ConquerAchievements[index.DataIndex];
                    // Unlocked only when the requirement's superpower name is already in the saved
                    // set of conquering achievements, so the conquest itself is tracked elsewhere
                    // and only read here.
                    return progressionData.ConqueringAchievementsUnlocked.Contains(requirement.SuperpowerName);

                case AchievementType.WinWithEverySuperpower:
                    // The two every-superpower goals share one counter and differ only in the
                    // predicate: at least one win here, a hardcore win in the later case.
                    return IsWinEverySuperpowerUnlocked(progressionData, stats => stats.WinCount > 0, out progress);

                case AchievementType.UnlockAllSuperweapons:
                    return AreAllSuperweaponsUnlocked(out progress);

                case AchievementType.DecipherEndGameMessage:
                    progress = AchievementProgress.NonApplicable;
                    // Fixed threshold on CharactersUnlocked with no partial progress reported.
                    return progressionData.CharactersUnlocked >= 16;

                case AchievementType.AchieveWorldPeace:
                    progress = AchievementProgress.NonApplicable;
                    return progressionData.WorldPeaceAchieved;

                case AchievementType.WinHardcoreWithEverySuperpower:
                    return IsWinEverySuperpowerUnlocked(progressionData, stats => stats.WonHardcore, out progress);
            }

            // Types not listed above are never unlocked.
            progress = AchievementProgress.NonApplicable;
            return false;
        }

        /// <summary>
        /// Progress is unlocked over total superweapons. With none defined, the result is 0 of 0,
        /// which counts as unlocked.
        /// </summary>
        private bool AreAllSuperweaponsUnlocked(out AchievementProgress achievementProgress)
        {
            int totalSuperweaponsCount = _superweaponsProvider.AllSuperweapons.Count;
            int unlockedSuperweaponsCount = 0;
            for (int i = 0; i < totalSuperweaponsCount; i++)
            {
                unlockedSuperweaponsCount += _unlocksMonitor.IsSuperweaponUnlocked(_superweaponsProvider.AllSuperweapons[i])
                    ? 1
                    : 0;
            }

            achievementProgress = new AchievementProgress(unlockedSuperweaponsCount, totalSuperweaponsCount);
            return unlockedSuperweaponsCount == totalSuperweaponsCount;
        }

        /// <summary>
        /// Counts the saved per-superpower stats entries that satisfy the predicate and measures
        /// them against the number of available superpowers.
        /// </summary>
        private bool IsWinEverySuperpowerUnlocked(PersistentProgressionData progressionData,
            Predicate<SuperpowerPlayStats> selector, out AchievementProgress achievementProgress)
        {
            int totalSuperpowers = _superpowersReader.AvailableSuperpowers.Count;
            int achievementProgressCount = 0;
            for (int i = 0; i < progressionData.SuperpowerPlayStats.Count; i++)
            {
                achievementProgressCount += selector(progressionData.SuperpowerPlayStats[i]) ? 1 : 0;
            }

            achievementProgress = new AchievementProgress(achievementProgressCount, totalSuperpowers);
            // Both counts must match. With 5 available superpowers and 3 stats entries that all
            // qualify, progress is 3/5 and the goal stays locked. With 5 entries and 4 qualifying,
            // progress is 4/5, also locked.
            return totalSuperpowers == progressionData.SuperpowerPlayStats.Count &&
                   achievementProgressCount == totalSuperpowers;
        }

        /// <summary>
        /// Chooses among three ways of counting: total games for the "Any" superpower, a single
        /// hardcore win, or wins or plays with one named superpower, each measured against the
        /// requirement's Number.
        /// </summary>
        private bool IsPlayMatchesUnlocked(AchievementIndex index, PersistentProgressionData persistentProgressionData,
            out AchievementProgress achievementProgress)
        {
            PlayMatchesRequirement playRequirement = _database.WinAchievements[index.DataIndex];
            if (playRequirement.SuperpowerName == ANY_SUPERPOWER)
            {
                achievementProgress = new AchievementProgress(persistentProgressionData.GamesPlayed, playRequirement.Number);
                return achievementProgress.CurrentProgress >= achievementProgress.RequiredProgress;
            }
            
            int matchIndex = persistentProgressionData.SuperpowerPlayStats
                .FindIndex(stats => stats.SuperpowerName == playRequirement.SuperpowerName);
            if (matchIndex < 0)
            {
                // A superpower that has never been played has no stats entry, so it reports zero
                // progress instead of failing the lookup.
                achievementProgress = new AchievementProgress(0, playRequirement.Number);
                return false;
            }

            var matchData = persistentProgressionData.SuperpowerPlayStats[matchIndex];
            if (playRequirement.Hardcore)
            {
                // Hardcore requirements ignore Number and report progress as 0/1 or 1/1.
                achievementProgress = new AchievementProgress(matchData.WonHardcore ? 1 : 0, 1);
                return matchData.WonHardcore;
            }

            // Example: ShouldWin with Number 10 and WinCount 7 gives 7/10 and stays locked.
            // Without ShouldWin the play count is used instead.
            int progressCount = playRequirement.ShouldWin ? matchData.WinCount : matchData.PlayCount;
            achievementProgress = new AchievementProgress(progressCount, playRequirement.Number);
            return progressCount >= playRequirement.Number;
        }
    }
}
