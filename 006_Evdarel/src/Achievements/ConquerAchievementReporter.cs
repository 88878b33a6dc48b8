/*
 * Reports a completed conquer achievement. It records the achievement with the progression
 * tracker, then posts an unlock announcement for the superpower linked to that achievement.
 */
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.Progression;
using Evdarel.Superpowers;
using Evdarel.Superweapons;
using Evdarel.UiImplementation.Announcements;
using Evdarel.UiImplementation.Announcements.Announcers;
using JetBrains.Annotations;
using Zenject;

namespace Evdarel.Achievements
{
    [UsedImplicitly]
    public class ConquerAchievementReporter : IConquerAchievementReporter
    {
        private readonly SuperweaponsBindingsRepository _bindingsRepository;
        private readonly IAchievementsDatabase _achievementDatabase;
        private readonly IAnnouncer<SuperpowerAnnouncementData> _announcer;
        private readonly PlayerProgressionTracker _playerProgressionTracker;
        private readonly ISuperpowersReader _superpowersReader;

        public ConquerAchievementReporter(PlayerProgressionTracker playerProgressionTracker, IAchievementsDatabase achievementDatabase,
            ISuperpowersReader superpowersReader, SuperweaponsBindingsRepository bindingsRepository,
            [Inject(Id = SuperpowerAnnouncementType.Unlock)] IAnnouncer<SuperpowerAnnouncementData> announcer)
        {
            _announcer = announcer.AssertNotNull();
            _bindingsRepository = bindingsRepository.AssertNotNull();
            _superpowersReader = superpowersReader.AssertNotNull();
            _achievementDatabase = achievementDatabase.AssertNotNull();
            _playerProgressionTracker = playerProgressionTracker.AssertNotNull();
        }
        
        /// <summary>
        /// Called with the name of the superpower whose required countries were all conquered.
        /// </summary>
        public void OnConquerAchievementUnlocked(string superpowerName)
        {
            // The progression is recorded before the announcement, so it is already submitted if
            // the announcement step fails.
            _playerProgressionTracker.SubmitConquerAchievement(superpowerName);
            
            // Maps the conquering superpower to a superweapon binding. It then posts the
            // announcement for the superpower named in that binding, which need not be the one
            // passed in.
            int bindingIndex = _achievementDatabase.GetBindingIndexForSuperpowerConquer(superpowerName);
            string bindingSuperpowerName = _bindingsRepository.Bindings[bindingIndex].Superpower;
            int superpowerId = _superpowersReader.GetSuperpowerId(bindingSuperpowerName);
            
            _announcer.PostAnnouncement(new SuperpowerAnnouncementData(superpowerId));
        }
    }
}
