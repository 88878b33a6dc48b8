/*
 * Groups achievements by superpower name for display, ordering each group by display priority.
 * Refresh, called through the AchievementsManager base, rebuilds the whole map from the database
 * and persisted progress, then raises AchievementsUpdated. Only play-match and conquer-country
 * achievements whose superpower name resolves to an id are included.
 */
using System;
using System.Collections.Generic;
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.Data.PersistentData;
using Evdarel.Superpowers;
using Evdarel.Utilities.Logging;
using JetBrains.Annotations;

namespace Evdarel.Achievements
{
    [UsedImplicitly]
    public sealed class SuperpowerAchievementsProvider : AchievementsManager, ISuperpowerAchievementsProvider
    {
        private readonly ISuperpowersReader _superpowersReader;
        /// <summary>
        /// Keyed by superpower name. Each SortedList is keyed by priority, so priorities must be
        /// unique within one superpower, because SortedList.Add throws on a duplicate key.
        /// </summary>
        private readonly Dictionary<string, SortedList<int, AchievementInfo>> _superpowerAchievements;

        public event Action AchievementsUpdated;

        public SuperpowerAchievementsProvider(IAchievementsDatabase database,
            IPersistentDataAccess<PersistentProgressionData> dataAccess, AchievementUnlockChecker unlockChecker,
            ISuperpowersReader superpowersReader) : base(database, dataAccess, unlockChecker)
        {
            _superpowersReader = BlindAssertions.AssertNotNull(superpowersReader);
            _superpowerAchievements = new Dictionary<string, SortedList<int, AchievementInfo>>();
        }

        /// <summary>
        /// Returns the stored list's Values in ascending priority, or logs and returns null for a
        /// name with no entries. A list fetched before a Refresh keeps its old entries, because
        /// Refresh builds new SortedLists.
        /// </summary>
        public IList<AchievementInfo> GetAchievementsPerSuperpower(string superpowerName)
        {
            if (!_superpowerAchievements.TryGetValue(superpowerName, out SortedList<int, AchievementInfo> achievements))
            {
                BlindLog.Error("Invalid superpower: " + superpowerName);
                return null;
            }
            return achievements.Values;
        }

        protected override void Refresh()
        {
            // Because the map starts empty, a superpower left with no qualifying achievements
            // loses its entry, and lookups for it return null.
            _superpowerAchievements.Clear();
            PersistentProgressionData progressionData = DataAccess.Read();
            for (var achievementIndex = 0; achievementIndex < Database.Descriptions.Count; achievementIndex++)
            {
                AchievementDescription achievementDescription = Database.Descriptions[achievementIndex];
                AchievementIndex index = achievementDescription.Index;
                string superpowerName;
                int priority;
                switch (index.Type)
                {
                    case AchievementType.PlayMatches:
                        // DataIndex points into the list for this achievement type, not into
                        // Descriptions.
                        PlayMatchesRequirement playMatchesRequirement = Database.WinAchievements[index.DataIndex];
                        superpowerName = playMatchesRequirement.SuperpowerName;
                        priority = AchievementsDisplayPriorityHelper.GetDisplayPriority(playMatchesRequirement);
                        break;
                    case AchievementType.ConquerCountries:
                        ConquerRequirement conquerRequirement = Database.ConquerAchievements[index.DataIndex];
                        superpowerName = conquerRequirement.SuperpowerName;
                        priority = AchievementsDisplayPriorityHelper.GetDisplayPriority(conquerRequirement);
                        break;
                    default: continue;
                }

                // A negative id means the reader does not know this name, so the achievement is
                // dropped.
                if (_superpowersReader.GetSuperpowerId(superpowerName) < 0)
                    continue;

                bool isUnlocked = UnlockChecker.IsAchievementUnlocked(index, progressionData);
                AddSuperpowerAchievement(superpowerName, priority, isUnlocked, Database.Descriptions[achievementIndex]);
            }
            // Raised after every refresh, even when nothing was added.
            AchievementsUpdated?.Invoke();
        }

        private void AddSuperpowerAchievement(string name, int priority, bool isUnlocked,
            AchievementDescription description)
        {
            if (!_superpowerAchievements.TryGetValue(name,
                out SortedList<int, AchievementInfo> achievements))
            {
                achievements = new SortedList<int, AchievementInfo>();
                _superpowerAchievements[name] = achievements;
            }

            // The title is the locked or unlocked localization key. For example, priorities 3, 1
            // and 2 added for one superpower read back as 1, 2, 3.
            var titleLoc = isUnlocked
                ? description.Localizations.SuperpowerViewUnlockedKey
                : description.Localizations.SuperpowerViewLockedKey;
            var info = new AchievementInfo(titleLoc, isUnlocked);
            achievements.Add(priority, info);
        }
    }
}
