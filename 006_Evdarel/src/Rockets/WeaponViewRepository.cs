/*
 * Loads a prefab for every weapon type and level and turns them into Zenject memory pools. The
 * constructor requests each level's prefab from addressable storage, tags it with its type and
 * level, and waits for all of them. OnViewsLoaded then binds one pool per prefab, collects the
 * pools into a dictionary keyed by type and level, and publishes itself through an AsyncSubject.
 * Create spawns from the matching pool and throws until loading has finished. Dispose releases the
 * asset handles and any pending load.
 */
using System;
using System.Collections.Generic;
using Ralvevik.AddressableHandles;
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.AsyncLoading;
using Evdarel.Rockets.Data;
using Evdarel.Utilities;
using JetBrains.Annotations;
using UnityEngine;
using Zenject;
using UniRx;
using System.Linq;

namespace Evdarel.Rockets
{
    [UsedImplicitly]
    public sealed class WeaponViewRepository
        : IFactory<WeaponTypeLevel, MonoDisposablePoolItem>, IPromise<IFactory<WeaponTypeLevel, MonoDisposablePoolItem>>
    {
        /// <summary>
        /// Number of instances each pool creates when it is bound.
        /// </summary>
        private const int INITIAL_POOL_SIZE = 3;

        private readonly DiContainer _container;
        private readonly CompositeDisposable _disposables;
        private readonly AsyncSubject<IFactory<WeaponTypeLevel, MonoDisposablePoolItem>> _subject;
        
        /// <summary>
        /// Filled once in OnViewsLoaded and null before that; Create guards against this through
        /// IsReady.
        /// </summary>
        private Dictionary<WeaponTypeLevel, WeaponMemoryPool> _pools;

        public bool IsReady => Value != null;

        public IFactory<WeaponTypeLevel, MonoDisposablePoolItem> Value { get; private set; }

        public WeaponViewRepository(
            WeaponVisualsRepository visualsRepository,
            DiContainer container,
            IAddressableStorage<GameObject> storage)
        {
            _container = container.AssertNotNull(nameof(container));
            storage.AssertNotNull(nameof(storage));
            _disposables = new CompositeDisposable();
            _subject = new AsyncSubject<IFactory<WeaponTypeLevel, MonoDisposablePoolItem>>();
            var visuals = visualsRepository.AllVisuals;
            var loadAssetsCount = visuals.Count;
            var weaponLoadObservables = new List<IObservable<WeaponLoadData>>(loadAssetsCount);
            for (int i = 0; i < loadAssetsCount; ++i)
            {
                var rocketVisual = visuals[i]; 
                for (int j = 0; j < rocketVisual.VisualData.Count; ++j)
                {
                    // The level is the index in the type's VisualData list, so the third entry
                    // becomes level 2.
                    storage.TryGetAsset(rocketVisual.VisualData[j].PrefabReference, out var asset);
                    // Copied into a local so each lambda captures its own level instead of the
                    // shared loop variable j.
                    var currentLevel = j;
                    var observable = asset
                        .ObserveOnMainThread()
                        .Select(prefab => new WeaponLoadData(new WeaponTypeLevel(rocketVisual.Type, currentLevel), prefab));
                    weaponLoadObservables.Add(observable);
                    _disposables.Add(asset);
                }
            }
            // WhenAll emits a single array once every asset observable has produced a value.
            _disposables.Add(weaponLoadObservables.WhenAll().Subscribe(OnViewsLoaded));
        }

        public MonoDisposablePoolItem Create(WeaponTypeLevel typeLevel)
        {
            if (IsReady == false)
            {
                throw new AccessViolationException("Rockets view repository is not yet initialized!");
            }
            // The dictionary indexer throws KeyNotFoundException for a type and level that has no
            // loaded prefab.
            var pool = _pools[typeLevel];
            return pool.Spawn(pool);
        }

        public void Dispose() { _disposables.Dispose(); }

        public IDisposable Subscribe(IObserver<IFactory<WeaponTypeLevel, MonoDisposablePoolItem>> observer)
        {
            return _subject.Subscribe(observer);
        }

        private void OnViewsLoaded(WeaponLoadData[] views)
        {
            for (int i = 0; i < views.Length; ++i)
            {
                var data = views[i];
                _container
                    .BindMemoryPool<MonoDisposablePoolItem, WeaponMemoryPool>()
                    .WithInitialSize(INITIAL_POOL_SIZE)
                    .WithFactoryArguments(data.TypeLevel)
                    .FromComponentInNewPrefab(data.View);
            }

            // Resolving a List gathers every WeaponMemoryPool bound in the container; ToDictionary
            // throws if two pools share the same type and level.
            _pools = _container
                .Resolve<List<WeaponMemoryPool>>()
                .ToDictionary(k => k.TypeLevel);
            Value = this;
            // AsyncSubject keeps the value, so subscribers that arrive after loading still receive
            // it.
            _subject.OnCompletedWithValue(Value);
        }

        /// <summary>
        /// Pairs a loaded prefab with its type and level so each binding knows which key its pool
        /// belongs to.
        /// </summary>
        private class WeaponLoadData
        {
            public WeaponTypeLevel TypeLevel { get; }

            public GameObject View { get; }

            public WeaponLoadData(WeaponTypeLevel typeLevel, GameObject view)
            {
                TypeLevel = typeLevel;
                View = view;
            }
        }
    }
}
