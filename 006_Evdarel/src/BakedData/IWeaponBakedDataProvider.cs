/*
 * Returns the WeaponData held for a given weapon type.
 */
using Evdarel.Rockets;

namespace Evdarel.BakedData
{
	public interface IWeaponBakedDataProvider
    {
		WeaponData GetData(WeaponType weapon);
	}
}
