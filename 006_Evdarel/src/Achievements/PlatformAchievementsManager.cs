/*
 * Pushes achievement state to every platform achievements API. On each refresh it walks the
 * database descriptions that have a platform ID. It unlocks those the checker reports as unlocked
 * and sends partial progress for the rest when their progress is measurable.
 */
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.BlindUtilities.DataUtilities;
using Evdarel.Achievements.Platform;
using Evdarel.Data.PersistentData;
using JetBrains.Annotations;

namespace Evdarel.Achievements
{
    [UsedImplicitly]
    public class PlatformAchievementsManager : AchievementsManager
    {
        /// <summary>
        /// Each unlock or progress update is sent to every entry, in array order.
        /// </summary>
        private readonly IPlatformAchievements[] _platformAchievements;
        
        public PlatformAchievementsManager(IAchievementsDatabase database,
            IPersistentDataAccess<PersistentProgressionData> dataAccess, AchievementUnlockChecker unlockChecker,
            IPlatformAchievements[] platformApis) : base(database, dataAccess, unlockChecker)
        {
            _platformAchievements = platformApis.AssertNotNull();
        }

        protected override void Refresh()
        {
            PersistentProgressionData progress = DataAccess.Read();
            for (int i = 0; i < Database.Descriptions.Count; i++)
            {
                AchievementDescription description = Database.Descriptions[i];
                // Descriptions with no platform ID are never sent to any platform.
                if (description.PlatformID.IsNullOrEmpty())
                {
                    continue;
                }

                // Refresh runs on every data update, so achievements that are already unlocked get
                // their unlock call sent again each time.
                if (UnlockChecker.IsAchievementUnlocked(description.Index, progress, out AchievementProgress achievementProgress))
                {
                    UnlockAchievement(description.PlatformID);
                }
                else if (achievementProgress.IsApplicable)
                {
                    // Yes/no achievement types report NonApplicable progress, so they reach the
                    // platforms only when unlocked.
                    SetAchievementProgress(description.PlatformID, achievementProgress);
                }
            }
        }

        private void UnlockAchievement(string id)
        {
            for (int i = 0; i < _platformAchievements.Length; i++)
            {
                _platformAchievements[i].UnlockAchievement(id);
            }
        }

        private void SetAchievementProgress(string id, AchievementProgress progress)
        {
            for (int i = 0; i < _platformAchievements.Length; i++)
            {
                _platformAchievements[i].SetAchievementProgress(id, progress);
            }            
        }
    }
}
