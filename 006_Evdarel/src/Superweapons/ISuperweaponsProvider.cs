/*
 * Lists all superweapon types read-only.
 */
using System.Collections.Generic;
using Evdarel.Rockets;

namespace Evdarel.Superweapons
{
    public interface ISuperweaponsProvider
    {
        IReadOnlyList<WeaponType> AllSuperweapons { get; }
    }
}
