/*
 * Serializable record of one achievement: platform ID string, category, index and its localization
 * keys.
 */
using I2.Loc;
using System;

namespace Evdarel.Achievements
{
	[Serializable]
	public struct AchievementDescription
	{
		public string PlatformID;
		public AchievementCategory Category;
		public AchievementIndex Index;
		public AchievementLocalizations Localizations;
	}
}
