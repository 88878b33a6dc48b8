/*
 * Serializable match goal for a superpower: a win flag, a hardcore flag and a Number count.
 */
using Evdarel.Superpowers;
using System;

namespace Evdarel.Achievements
{
	[Serializable]
	public struct PlayMatchesRequirement
	{
		[SuperpowerName]
		public string SuperpowerName;

		public bool ShouldWin;
		public bool Hardcore;
		public int Number;
	}
}
