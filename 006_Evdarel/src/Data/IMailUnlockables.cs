/*
 * Superpowers and superweapons that can be unlocked by mail; superweapons are listed as WeaponType
 * values, not strings.
 */
using System.Collections.Generic;
using Evdarel.Rockets;

namespace Evdarel.Data
{
    public interface IMailUnlockables
    {
        IReadOnlyList<string> SuperpowerNames { get; }
        bool IsSuperpowerUnlockableByMail(string countryName);
        
        IReadOnlyList<WeaponType> SuperweaponsNames { get; }
    }
}
