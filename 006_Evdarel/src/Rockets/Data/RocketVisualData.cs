/*
 * Inspector entry pairing a weapon type with its visuals. WeaponVisualsRepository keys on Type and
 * indexes VisualData by level.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Evdarel.Rockets.Data
{
    [System.Serializable]
    public struct RocketVisualData
    {
        [SerializeField] private WeaponType _type;
        [SerializeField] private RocketLevelVisual[] _visualData;

        public WeaponType Type => _type;
        public IReadOnlyList<RocketLevelVisual> VisualData => _visualData;
    }
}
