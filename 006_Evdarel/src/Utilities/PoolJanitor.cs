/*
 * Records each item spawned through it, so that Dispose can despawn them all to the same pool in
 * spawn order.
 */
using System;
using System.Collections.Generic;
using Zenject;

namespace Evdarel.Utilities
{
    /// <summary>
    /// Spawns from a pool and despawns everything it spawned when disposed.
    /// </summary>
    public sealed class PoolJanitor<T> : IDisposable
    {
        private readonly IMemoryPool<T> _pool;
        private readonly List<T> _spawned = new List<T>();

        public PoolJanitor(IMemoryPool<T> pool)
        {
            _pool = pool;
        }

        public T Spawn()
        {
            var item = _pool.Spawn();
            _spawned.Add(item);
            return item;
        }

        public void Dispose()
        {
            for (int i = 0; i < _spawned.Count; i++)
            {
                _pool.Despawn(_spawned[i]);
            }

            // Clearing the list means a second Dispose despawns nothing, and the janitor can keep
            // spawning afterwards.
            _spawned.Clear();
        }
    }
}
