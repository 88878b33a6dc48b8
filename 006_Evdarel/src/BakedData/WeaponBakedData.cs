/*
 * Holds per-weapon spawn point data as assets, and installs it for lookup by weapon type. The
 * installer binds the provider and each WeaponBakedData asset. Zenject then passes all bound
 * assets to the provider's constructor as an array, and the provider indexes them into a
 * dictionary. Lookups for a missing weapon log a warning and return WeaponData.Empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;
using Evdarel.Rockets;
using Evdarel.Utilities;
using Evdarel.Utilities.Logging;
using Evdarel.Attributes;
using Zenject;

namespace Evdarel.BakedData
{
    [ScriptableCategory("Weapon Data")]
    public sealed class WeaponBakedData : ScriptableObject
    {
        [SerializeField] 
        private WeaponType _weapon;
        
        [SerializeField] 
        private WeaponData _data;

        public WeaponType Weapon => _weapon;
        public WeaponData Data => _data;
    }

    [Serializable]
    public struct WeaponData
    {
        [SerializeField] 
        private SpawnPoint[] _spawnPoints;
        
        /// <summary>
        /// Empty has no initializer, so it is default(WeaponData), and its SpawnPoints is null
        /// rather than an empty list.
        /// </summary>
        public static WeaponData Empty { get; }

        /// <summary>
        /// The serialized array is returned as a read-only view, not a copy.
        /// </summary>
        public IReadOnlyList<SpawnPoint> SpawnPoints => _spawnPoints;

        public WeaponData(SpawnPoint[] spawnPoints)
        {
            _spawnPoints = spawnPoints;
        }
    }

    [Serializable]
    public struct SpawnPoint
    {
        [SerializeField] 
        private Vector3 _spawnPoint;
        [SerializeField] 
        private Quaternion _orientation;
        [SerializeField] 
        private float _scale;
        
        public Vector3 Point => _spawnPoint;
        public Quaternion Orientation => _orientation;
        public float Scale => _scale;
        
        public SpawnPoint(Vector3 spawnPoint, Quaternion orientation, float scale)
        {
            _spawnPoint = spawnPoint;
            _orientation = orientation;
            _scale = scale;
        }
    }
    
    public sealed class WeaponBakedDataInstaller : ScriptableObjectInstaller<WeaponBakedDataInstaller>
    {
        [SerializeField] 
        private WeaponBakedData[] _bakedData;
        
        public override void InstallBindings()
        {
            // NonLazy builds the provider at install time, so its dictionary is built once when
            // the container starts.
            Container.BindInterfacesAndSelfTo<WeaponBakedDataProvider>().AsSingle().NonLazy();
            
            for (var i = 0; i < _bakedData.Length; i++)
            {
                Container.BindInstance(_bakedData[i]);
            }
        }
    }

    [UsedImplicitly]
    public sealed class WeaponBakedDataProvider : IWeaponBakedDataProvider
    {
        /// <summary>
        /// The dictionary keys use WeaponTypeComparer.Instance rather than the default equality.
        /// </summary>
        private readonly Dictionary<WeaponType, WeaponData> _data;
        
        public WeaponBakedDataProvider(WeaponBakedData[] data)
        {
            // ToDictionary throws if two assets share the same WeaponType, so each weapon may
            // appear only once in _bakedData.
            _data = data.ToDictionary(d => d.Weapon, d => d.Data, WeaponTypeComparer.Instance);
        }

        public WeaponData GetData(WeaponType weapon)
        {
            if (_data.TryGetValue(weapon, out var data)) 
                return data;

            BlindLog.Warning($"Baked data for WeaponType: {weapon} was not found!");
            return WeaponData.Empty;
        }
    }
}
