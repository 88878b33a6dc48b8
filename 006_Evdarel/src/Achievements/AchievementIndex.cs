/*
 * Serializable pair of an achievement type and an integer data index.
 */
using System;

namespace Evdarel.Achievements
{
	[Serializable]
	public struct AchievementIndex
	{
		public AchievementType Type;
		public int DataIndex;
	}
}
