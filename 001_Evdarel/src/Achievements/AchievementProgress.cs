/*
 * Immutable progress toward an achievement; a required amount of zero or less, as in the default
 * value, marks the progress non-applicable.
 */
using UnityEngine;

namespace Evdarel.Achievements
{
    public readonly struct AchievementProgress
    {
        public readonly int CurrentProgress;
        public readonly int RequiredProgress;

        public static AchievementProgress NonApplicable => default;
        public bool IsApplicable => RequiredProgress > 0;
        
        public AchievementProgress(int currentProgress, int requiredProgress)
        {
            // Caps progress at the requirement, so (7, 5) stores 5.
            CurrentProgress = Mathf.Min(currentProgress, requiredProgress);
            RequiredProgress = requiredProgress;
        }
    }
}
