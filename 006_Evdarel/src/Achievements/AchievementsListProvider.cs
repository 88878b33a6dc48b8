/*
 * Builds the achievements screen model by grouping each achievement under its localized category
 * name, together with an unlocked flag. The list is rebuilt in full on initialization and whenever
 * the progression data changes, through the refresh hook of the base manager. It also reports the
 * unlocked fraction across all categories.
 */
using System.Collections.Generic;
using Ralvevik.BlindUtilities.DataUtilities;
using Evdarel.AsyncLoading;
using Evdarel.Data.PersistentData;
using Evdarel.UiImplementation.Windows;
using I2.Loc;
using JetBrains.Annotations;

namespace Evdarel.Achievements
{
    [UsedImplicitly]
    public sealed class AchievementsListProvider : AchievementsManager, IAchievementsListProvider
    {
        private readonly Dictionary<LocalizedString, List<AchievementInfo>> _achievements;

        /// <summary>
        /// Computed on every read from the current grouped lists, so it reflects the most recent
        /// refresh.
        /// </summary>
        public float AchievementsProgress => CalculateAchievementsProgress();

        public IReadOnlyDictionary<LocalizedString, List<AchievementInfo>> CategorizedAchievements => _achievements;
        
        public AchievementsListProvider(IAchievementsDatabase database, SuperweaponUiDataRepository superweaponDataRepository,
            IPersistentDataAccess<PersistentProgressionData> persistentDataAccess,
            AchievementUnlockChecker unlockChecker) : base(database, persistentDataAccess, unlockChecker)
        {
            _achievements = new Dictionary<LocalizedString, List<AchievementInfo>>();
        }

        protected override void Refresh()
        {
            // The rebuild starts from empty, so categories or achievements removed from the
            // database do not linger.
            _achievements.Clear();
            // Reads the progression data once per refresh and checks every description against
            // that same snapshot.
            PersistentProgressionData progressionData = DataAccess.Read();
            for (int i = 0; i < Database.Descriptions.Count; i++)
            {
                AchievementDescription description = Database.Descriptions[i];
                bool isAchievementUnlocked = UnlockChecker.IsAchievementUnlocked(description.Index, progressionData);
                LocalizedString categoryName = Database.GetLocalizedCategoryName(description.Category);
                // Achievements are grouped under their category name; the list for a category is
                // created the first time that category is seen.
                _achievements.Add(categoryName,
                    new AchievementInfo(description.Localizations.AchievementScreenKey, isAchievementUnlocked));
            }
        }
        
        /// <summary>
        /// Sums unlocked and total entries across all category lists. Example: 3 unlocked out of 12
        /// gives 0.25.
        /// </summary>
        private float CalculateAchievementsProgress()
        {
            int unlockedCount = 0;
            int totalCount = 0;
            foreach (List<AchievementInfo> categoryAchievements in _achievements.Values)
            {
                for (int i = 0; i < categoryAchievements.Count; i++)
                {
                    unlockedCount += (categoryAchievements[i].IsUnlocked ? 1 : 0);
                }
                totalCount += categoryAchievements.Count;
            }
            // With no entries this is 0 divided by 0, which in float arithmetic gives NaN rather
            // than throwing.
            return (float)unlockedCount / (float)totalCount;
        }
    }
}
