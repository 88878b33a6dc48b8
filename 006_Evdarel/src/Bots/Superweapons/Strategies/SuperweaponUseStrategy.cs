/*
 * Base strategy that stores the weapon type it serves, set once in the constructor.
 */
using Evdarel.Rockets;

namespace Evdarel.Bots.Superweapons.Strategies
{
    public abstract class SuperweaponUseStrategy : ISuperweaponUseStrategy
    {
        public WeaponType Weapon { get; }

        protected SuperweaponUseStrategy(WeaponType weapon)
        {
            Weapon = weapon;
        }
    }
}
