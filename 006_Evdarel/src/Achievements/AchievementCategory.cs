/*
 * Lists achievement categories; None comes first, so it is the enum's default value.
 */
namespace Evdarel.Achievements
{
	public enum AchievementCategory
	{
		None,
		Unlocks,
		SpecialObjective,
		PlayAs,
		HardcoreMode
	}
}
