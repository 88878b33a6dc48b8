using System.Linq;
using Evdarel.Rockets;
using UnityEngine;

namespace Evdarel.Superpowers
{
	public static class SuperpowerExtensions
	{
		/// <summary>
		/// Counts all silos in every nation of the power. It returns 0 when the power has no
		/// nations.
		/// </summary>
		public static int GetTotalRocketCount(this ISuperpower power)
		{
			var sum = 0;
			
			for (int i = 0; i < power.Nations.Count; i++)
			{
				sum += power.Nations[i].Silos.Count;
			}

			return sum;
		}
		
		public static int GetRocketLevelIndex(this ISuperpower power, IRocketData data)
		{
			return GetRocketLevelIndex(power, data.Type);
		}
		
		/// <summary>
		/// Turns a 1-based research level into a 0-based index. Level 3 gives 2, and level 0 or 1
		/// both give 0. Any other weapon type gives 0.
		/// </summary>
		public static int GetRocketLevelIndex(this ISuperpower power, WeaponType type)
		{
			switch (type)
			{
				case WeaponType.Cruise:
					return Mathf.Max(power.CruiseLevel - 1, 0);
				case WeaponType.IRBM:
					return Mathf.Max(power.IRBMLevel - 1, 0);
				case WeaponType.ICBM:
					return Mathf.Max(power.ICBMLevel - 1, 0);

                default:
                    return 0;
            }
        }

		/// <summary>
		/// IRBM and ICBM builds always add one rocket. Cruise builds add the amount in the
		/// "CruiseBuildIncrement" effect.
		/// </summary>
		public static int GetRocketCountIncrement(this ISuperpower power, WeaponType type)
		{
			if (type != WeaponType.Cruise)
			{
				return 1;
			}
			
			return power.Effects.Get<int>("CruiseBuildIncrement");
		}
	}
}
