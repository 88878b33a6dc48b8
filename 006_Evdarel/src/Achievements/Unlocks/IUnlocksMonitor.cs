/*
 * Reports counts of unlocked superweapons and superpowers, answers per-item unlock queries by
 * superpower name or weapon type, and raises SuperpowerUnlocked with the superpower's name.
 */
using Evdarel.Rockets;
using System;

namespace Evdarel.Achievements.Unlocks
{
	public interface IUnlocksMonitor
	{
		int UnlockedSuperweaponsCount { get; }
		int UnlockedSuperpowersCount { get; }

		bool IsSuperpowerUnlocked(string superpowerName);
		bool IsSuperweaponUnlocked(WeaponType superweapon);

		event Action<string> SuperpowerUnlocked;
	}
}
