/*
 * Applies unlock achievements to UnlocksInfo. Each unlock criterion that the checker finds
 * unlocked in persisted progress adds its superweapon binding. Initialize runs Init and then a
 * silent pass; later refreshes repeat the pass and report new unlocks.
 */
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.Data.PersistentData;
using Evdarel.Superweapons;
using JetBrains.Annotations;

namespace Evdarel.Achievements.Unlocks
{
    [UsedImplicitly]
    public sealed class UnlocksManager : AchievementsManager
    {
        private readonly UnlocksInfo _unlocksInfo;
        private readonly SuperweaponsBindingsRepository _superweaponsBindingsRepository;

        public UnlocksManager(IAchievementsDatabase database, IPersistentDataAccess<PersistentProgressionData> dataAccess,
            AchievementUnlockChecker unlockChecker, UnlocksInfo unlocksInfo,
            SuperweaponsBindingsRepository superweaponsBindingsRepository) :
            base(database, dataAccess, unlockChecker)
        {
            _unlocksInfo = BlindAssertions.AssertNotNull(unlocksInfo);
            _superweaponsBindingsRepository = BlindAssertions.AssertNotNull(superweaponsBindingsRepository);
        }

        public override void Initialize()
        {
            _unlocksInfo.Init();
            // Passing false keeps the startup pass from announcing unlocks that were already
            // earned.
            UpdateUnlockedAchievements(false);
        }

        protected override void Refresh()
        {
            UpdateUnlockedAchievements(true);
        }

        /// <summary>
        /// Each pass walks every criterion again. Entries already unlocked change nothing in
        /// UnlocksInfo, so only newly unlocked superpowers raise SuperpowerUnlocked.
        /// </summary>
        private void UpdateUnlockedAchievements(bool reportUnlocks)
        {
            PersistentProgressionData progressionData = DataAccess.Read();
            
            for (var i = 0; i < Database.UnlockAchievements.Count; i++)
            {
                UnlockCriteria achievement = Database.UnlockAchievements[i];
                if (!UnlockChecker.IsAchievementUnlocked(achievement.Index, progressionData))
                    continue;
                // SuperweaponBindingIndex must be a valid index into the bindings list.
                _unlocksInfo.UnlockAchievement(_superweaponsBindingsRepository.Bindings[achievement.SuperweaponBindingIndex], reportUnlocks);
            }
        }
    }
}
