using I2.Loc;

namespace Evdarel.Achievements
{
    /// <summary>
    /// What a list shows of one achievement: its title and whether it is earned.
    /// </summary>
    public readonly struct AchievementInfo
    {
        public readonly LocalizedString TitleLoc;
        public readonly bool IsUnlocked;

        public AchievementInfo(LocalizedString titleLoc, bool isUnlocked)
        {
            TitleLoc = titleLoc;
            IsUnlocked = isUnlocked;
        }
    }
}
