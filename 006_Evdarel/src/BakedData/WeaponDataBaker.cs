/*
 * MonoBehaviour that names a weapon type and holds its root Transform and spawn point Transforms.
 * It exposes them read-only.
 */
using System.Collections.Generic;
using UnityEngine;
using Evdarel.Rockets;

namespace Evdarel.BakedData
{
    public sealed class WeaponDataBaker : MonoBehaviour
    {
        [SerializeField] 
        private WeaponType _weapon;
        
        [SerializeField] 
        private Transform _root;
        [SerializeField] 
        private Transform[] _spawnPoints;
        
        public WeaponType Weapon => _weapon;
        public Transform Root => _root;
        public IReadOnlyList<Transform> SpawnPoints => _spawnPoints;
    }
}
