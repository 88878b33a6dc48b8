/*
 * Static groupings of weapon types into regular rockets and superweapons.
 */
namespace Evdarel.Rockets
{
    public static class WeaponTypeUtility
    {
        /// <summary>
        /// The getters return the same array instances every time, so a caller that modifies an
        /// array changes it for all users.
        /// </summary>
        public static WeaponType[] RegularRockets { get; } = new[]
        {
            WeaponType.Cruise,
            WeaponType.IRBM,
            WeaponType.ICBM,
            
        };
        
        public static WeaponType[] Superweapons { get; } = new[]
        {
            WeaponType.Trident,
            WeaponType.Infiltrators,
            WeaponType.StealthBomber,
            WeaponType.SolarLaser,
            WeaponType.IronDome,
            WeaponType.CobaltBomb,
            WeaponType.Tsar,
            WeaponType.SemeyLauncher,
            WeaponType.KaliStorm,
            WeaponType.HypersonicMissile,
            WeaponType.DirtyBomb,
            WeaponType.Damascus,
        };
    }
}
