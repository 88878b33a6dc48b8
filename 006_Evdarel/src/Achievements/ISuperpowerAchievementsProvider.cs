/*
 * Returns the achievements for a superpower name and exposes an AchievementsUpdated event that
 * carries no arguments.
 */
using System;
using System.Collections.Generic;

namespace Evdarel.Achievements
{
	public interface ISuperpowerAchievementsProvider
	{
		IList<AchievementInfo> GetAchievementsPerSuperpower(string superpowerName);

		event Action AchievementsUpdated;
	}
}
