/*
 * Exposes a float achievement progress and achievement lists grouped by localized category name.
 */
using I2.Loc;
using System.Collections.Generic;

namespace Evdarel.Achievements
{
	public interface IAchievementsListProvider
    {
		float AchievementsProgress { get; }
		IReadOnlyDictionary<LocalizedString, List<AchievementInfo>> CategorizedAchievements { get; }
	}
}
