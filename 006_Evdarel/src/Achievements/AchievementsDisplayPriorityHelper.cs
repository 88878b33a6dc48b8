/*
 * Gives achievement requirements a fixed display priority: hardcore 10, conquer 4, several wins 3,
 * one win 2, plain play 1.
 */
namespace Evdarel.Achievements
{
    public static class AchievementsDisplayPriorityHelper
    {
        public static int GetDisplayPriority(this PlayMatchesRequirement requirement)
        {
            if (requirement.Hardcore)
            {
                return 10;
            }

            // Checked before the plain ShouldWin case so that multi-win goals get 3 rather than 2.
            if (requirement.ShouldWin && requirement.Number > 1)
            {
                return 3;
            }

            if (requirement.ShouldWin)
            {
                return 2;
            }

            return 1;
        }

        public static int GetDisplayPriority(this ConquerRequirement requirement)
        {
            return 4;
        }
    }
}
