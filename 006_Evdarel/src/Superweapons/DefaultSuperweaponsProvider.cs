/*
 * Exposes an injected array of superweapon types as a read-only list. The array is asserted
 * non-null and stored by reference, not copied.
 */
using System.Collections.Generic;
using Evdarel.Rockets;
using JetBrains.Annotations;
using static Ralvevik.BlindUtilities.DebugUtilities.BlindAssertions;

namespace Evdarel.Superweapons
{
    [UsedImplicitly]
    public sealed class DefaultSuperweaponsProvider : ISuperweaponsProvider {
        public DefaultSuperweaponsProvider(WeaponType[] allSuperweapons) {
            AllSuperweapons = allSuperweapons.AssertNotNull();
        }

        public IReadOnlyList<WeaponType> AllSuperweapons { get; }
    }
}
