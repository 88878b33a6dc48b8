using System;
using UnityEngine;
using Zenject;

namespace Evdarel.Utilities
{
    /// <summary>
    /// A pooled view that returns itself to the pool it was spawned from when disposed.
    /// </summary>
    public sealed class MonoDisposablePoolItem : MonoBehaviour, IPoolable<IMemoryPool>, IDisposable
    {
        private IMemoryPool _pool;

        public void OnSpawned(IMemoryPool pool)
        {
            _pool = pool;
        }

        public void OnDespawned()
        {
            _pool = null;
        }

        /// <summary>
        /// Despawning clears the pool, so a second Dispose does nothing.
        /// </summary>
        public void Dispose()
        {
            _pool?.Despawn(this);
        }
    }
}
