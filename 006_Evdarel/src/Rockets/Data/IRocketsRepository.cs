/*
 * Looks up static rocket data by weapon type, and visuals by weapon and level, level defaulting to
 * 0.
 */
using UnityEngine;

namespace Evdarel.Rockets.Data
{
    public interface IRocketsRepository
    {
        RocketStaticData GetByType(WeaponType type);
    }
    
    public interface IWeaponVisualsRepository
    {
        RocketLevelVisual GetVisual(WeaponType weapon, int level = 0);
    }
}
