/*
 * Asset holding per-weapon visual overrides; the only setting shown is whether impact spheres are
 * displayed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Evdarel.Rockets.VisualOverrides
{
    [CreateAssetMenu(fileName = "WeaponsVisualOverrides", menuName = "FS/Weapons visual overrides")]
    public sealed class WeaponsVisualOverrides : ScriptableObject, IImpactSpheresOverride
    {
        [SerializeField] private List<VisualOverride> _overrides;

        public bool ShowsImpactSpheres(WeaponType weapon)
        {
            // Weapons without an entry default to showing impact spheres; only an entry with the
            // flag cleared hides them.
            return TryGetOverride(weapon, out var entry) == false || entry.ShowImpactSpheres;
        }

        /// <summary>
        /// Linear scan that returns the first entry for the weapon, so any later duplicate entry in
        /// the list is ignored.
        /// </summary>
        private bool TryGetOverride(WeaponType weapon, out VisualOverride entry)
        {
            for (int i = 0; i < _overrides.Count; i++)
            {
                if (_overrides[i].Weapon == weapon)
                {
                    entry = _overrides[i];
                    return true;
                }
            }
            entry = default;
            return false;
        }

        [Serializable]
        private struct VisualOverride
        {
            [SerializeField] private WeaponType _weapon;
            [SerializeField] private bool _showImpactSpheres;

            public WeaponType Weapon => _weapon;
            public bool ShowImpactSpheres => _showImpactSpheres;
        }
    }
}
