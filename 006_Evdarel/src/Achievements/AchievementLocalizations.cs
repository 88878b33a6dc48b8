/*
 * Serializable set of three I2 localized strings: one for the achievement screen, and locked and
 * unlocked superpower-view texts.
 */
using I2.Loc;
using System;

namespace Evdarel.Achievements
{
	[Serializable]
	public struct AchievementLocalizations
	{
		public LocalizedString AchievementScreenKey;
		public LocalizedString SuperpowerViewLockedKey;
		public LocalizedString SuperpowerViewUnlockedKey;
	}
}
