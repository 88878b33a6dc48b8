/*
 * Indexes the visuals asset by weapon type and returns one weapon's visual for a given level.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;

namespace Evdarel.Rockets.Data
{
    [UsedImplicitly]
    public sealed class WeaponVisualsRepository : IWeaponVisualsRepository
    {
        public IReadOnlyList<RocketVisualData> AllVisuals { get; }
        
        private readonly Dictionary<WeaponType, IReadOnlyList<RocketLevelVisual>> _visualLookup;

        public WeaponVisualsRepository(WeaponVisuals rocketVisuals)
        {
            AllVisuals = rocketVisuals.Visuals;
            // ToDictionary throws if the asset lists the same weapon type twice.
            _visualLookup = rocketVisuals.Visuals.ToDictionary(v=>v.Type, v=>v.VisualData, WeaponTypeComparer.Instance);
        }

        public RocketLevelVisual GetVisual(WeaponType weapon, int level = 0)
        {
            if (_visualLookup.TryGetValue(weapon, out var visual))
            {
                // level indexes the weapon's visual array, and an out-of-range level throws. An
                // unknown weapon instead logs a warning and returns a default struct with a null
                // prefab reference and sprite.
                return visual[level];
            }
            
            Debug.LogWarning($"There's no visual setup for weapon: {weapon}");
            return default;
        }
    }
}
