/*
 * Orbital weapon phases in declared order, Flight being 0.
 */
namespace Evdarel.Superweapons
{
    public enum OrbitalWeaponStage
    {
        Flight,
        Setup,
        Attack
    }
}
