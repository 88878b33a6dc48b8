/*
 * Lists achievement kinds; PlayMatches comes first, so it is the default value 0.
 */
namespace Evdarel.Achievements
{
	public enum AchievementType
	{
		PlayMatches,
		WinAgainst,
		ConquerCountries,
		UnlockAllSuperweapons,
		WinWithEverySuperpower,
		DecipherEndGameMessage,
		AchieveWorldPeace,
		WinHardcoreWithEverySuperpower
	}
}
