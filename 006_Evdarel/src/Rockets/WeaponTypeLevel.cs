/*
 * Value key pairing a weapon type with a level, which defaults to 0, used to look up weapon views
 * per level.
 */
using System;

namespace Evdarel.Rockets
{
    public readonly struct WeaponTypeLevel : IEquatable<WeaponTypeLevel>
    {
        public readonly WeaponType WeaponType;

        public readonly int Level;

        public WeaponTypeLevel(WeaponType weaponType, int level = 0)
        {
            WeaponType = weaponType;
            Level = level;
        }

        public bool Equals(WeaponTypeLevel other) { return WeaponType == other.WeaponType && Level == other.Level; }

        public override bool Equals(object obj) { return obj is WeaponTypeLevel other && Equals(other); }

        /// <summary>
        /// Multiplying the type by 397 before the XOR spreads types apart; for example, type 2 with
        /// level 1 hashes to 794 ^ 1 = 795.
        /// </summary>
        public override int GetHashCode() { return ((int) WeaponType * 397) ^ Level; }
    }
}
