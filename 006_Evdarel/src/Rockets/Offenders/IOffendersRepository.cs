/*
 * Gets offender data by weapon type and tells whether a type is an offender.
 */
namespace Evdarel.Rockets.Offenders
{
    public interface IOffendersRepository
    {
        OffenderData GetOffenderData(WeaponType type);
        bool IsOffender(WeaponType type);
    }
}
