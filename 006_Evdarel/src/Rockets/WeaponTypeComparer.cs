/*
 * Equality comparer for WeaponType that compares values directly and uses the integer value as the
 * hash, exposed as a shared instance.
 */
using System.Collections.Generic;

namespace Evdarel.Rockets
{
    public sealed class WeaponTypeComparer : IEqualityComparer<WeaponType>
    {
        public static WeaponTypeComparer Instance { get; } = new WeaponTypeComparer();

        public bool Equals(WeaponType x, WeaponType y) { return x == y; }

        public int GetHashCode(WeaponType obj) { return (int)obj; }
    }
}
