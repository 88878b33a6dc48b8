/*
 * Read-only achievement data: all descriptions, requirement lists per achievement kind, localized
 * category names, a try-get lookup of a superpower's conquer requirement that reports success as a
 * bool, and a binding index for that superpower's conquer achievement.
 */
using I2.Loc;
using System.Collections.Generic;

namespace Evdarel.Achievements
{
	public interface IAchievementsDatabase
	{
		IReadOnlyList<AchievementDescription> Descriptions { get; }
		IReadOnlyList<PlayMatchesRequirement> WinAchievements { get; }
		IReadOnlyList<int> WinAgainstAchievements { get; }
		IReadOnlyList<ConquerRequirement> ConquerAchievements { get; }
		IReadOnlyList<UnlockCriteria> UnlockAchievements { get; }

		LocalizedString GetLocalizedCategoryName(AchievementCategory category);

		bool TryGetConquerRequirement(string superpowerName, out ConquerRequirement requirement);

		int GetBindingIndexForSuperpowerConquer(string superpowerName);
	}
}
