/*
 * Base for superweapon use strategies, naming the weapon each one serves.
 */
using Evdarel.Rockets;

namespace Evdarel.Bots.Superweapons.Strategies
{
    public interface ISuperweaponUseStrategy
    {
        WeaponType Weapon { get; }
    }
}
