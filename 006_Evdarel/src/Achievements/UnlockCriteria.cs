/*
 * Serializable pairing of an achievement index with a superweapon binding index.
 */
using System;

namespace Evdarel.Achievements
{
	[Serializable]
	public struct UnlockCriteria
	{
		public AchievementIndex Index;
		public int SuperweaponBindingIndex;
	}
}
