/*
 * Contract for pushing achievement unlocks and progress, by string id, to a platform.
 */
using Evdarel.Achievements;

namespace Evdarel.Achievements.Platform
{
    public interface IPlatformAchievements
    {
        void UnlockAchievement(string id);
        void SetAchievementProgress(string id, AchievementProgress progress);
    }
}
