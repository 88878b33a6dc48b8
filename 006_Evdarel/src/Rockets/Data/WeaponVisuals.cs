/*
 * ScriptableObject asset, made from the Unity Create menu, listing the weapon visual entries that
 * WeaponVisualsRepository reads.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Evdarel.Rockets.Data
{
    [CreateAssetMenu(fileName = "WeaponVisuals", menuName = "FS/Data/Rocket Visuals")]
    public sealed class WeaponVisuals : ScriptableObject
    {
        [SerializeField] private RocketVisualData[] _visuals;
        
        public IReadOnlyList<RocketVisualData> Visuals => _visuals;
    }
}
