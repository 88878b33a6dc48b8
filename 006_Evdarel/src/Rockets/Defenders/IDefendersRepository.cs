/*
 * Gets defender data by weapon type and tells whether a type is a defender.
 */
namespace Evdarel.Rockets.Defenders
{
    public interface IDefendersRepository
    {
        DefenderData GetDefenderData(WeaponType type);
        bool IsDefender(WeaponType type);
    }
}
