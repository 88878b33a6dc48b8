/*
 * Returns true only when the watcher lists an attack on the nation's country owned by the given
 * power; a null list yields false.
 */
using Evdarel.Rockets.Offenders;
using Evdarel.Superpowers;

namespace Evdarel.Nations
{
	public static class NationExtensions
	{
		public static bool IsNationAttackedByPower(this INation nation, ISuperpower power, IAttacksEnRouteWatcher watcher)
		{
			if (watcher.GetAttacksOnCountry(nation.GraphId)?.Exists(a => a.OwnerId == power.StaticData.SuperpowerId) == true)
			{
				return true;
			}

			return false;
		}
	}
}
