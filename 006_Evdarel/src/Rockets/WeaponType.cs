/*
 * Weapon identifiers in explicit value ranges: 1 to 3 for Cruise, IRBM and ICBM, the 100s for
 * offender children, the 200s for superweapons.
 */
namespace Evdarel.Rockets
{
    public enum WeaponType
    {
        None = 0,
        /// <summary>
        /// DummyWeapon shares 0 with None, so the two compare equal and ToString on 0 may give
        /// either name.
        /// </summary>
        DummyWeapon = None,
        Cruise = 1,
        IRBM = 2,
        ICBM = 3,
        
        // Offender children
        IRBM_CHILD = 100,
        Semey_CHILD = 101,
        IronDome_CHILD = 102,
        Damascus_CHILD = 103,
        Infiltrators_CHILD = 104,
        Trident_CHILD = 105,
        Trident_DECOY = 106,

        // Superweapons
        Trident = 200,
        Infiltrators = 201,
        StealthBomber = 202,
        SolarLaser = 203,
        IronDome = 204,
        CobaltBomb = 205,
        Tsar = 206,
        SemeyLauncher = 207,
        KaliStorm = 208,
        HypersonicMissile = 209,
        DirtyBomb = 210,
        Damascus = 211,
        Trident_DUMMY = 212,
        KaliStormDome = 213,
        SolarLaser_DUMMY = 214
    }
}
