/*
 * Serializable pair linking one achievement category to its I2 localized string.
 */
using I2.Loc;
using System;
using UnityEngine;

namespace Evdarel.Achievements
{
	[Serializable]
	public struct AchievementCategoryLocalization
	{
		public AchievementCategory Category;
		public LocalizedString Localization;
	}
}
