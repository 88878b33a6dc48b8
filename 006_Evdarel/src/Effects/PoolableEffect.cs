using System;
using UnityEngine;
using Zenject;

namespace Evdarel.Effects
{
    /// <summary>
    /// A pooled effect spawned with one argument; Dispose returns it to its pool.
    /// </summary>
    public abstract class PoolableEffect<T> : MonoBehaviour, IPoolable<T, IMemoryPool>, IDisposable
    {
        private IMemoryPool _pool;
        private Transform _followTarget;

        protected T Argument { get; private set; }

        /// <summary>
        /// Moves the effect to the target now; keeping it there is up to the owner.
        /// </summary>
        public Transform FollowTarget
        {
            get => _followTarget;
            set
            {
                _followTarget = value;
                if (value != null)
                    transform.position = value.position;
                OnFollowTargetSet(value);
            }
        }

        public Vector3 Position
        {
            get => transform.position;
            set
            {
                transform.position = value;
                OnPositionSet(value);
            }
        }

        public void OnSpawned(T argument, IMemoryPool pool)
        {
            Argument = argument;
            _pool = pool;
            OnSpawnedImpl();
        }

        public void OnDespawned()
        {
            _followTarget = null;
            _pool = null;
            OnDespawnedImpl();
            Argument = default;
        }

        /// <summary>
        /// A second call after the effect went back to its pool does nothing.
        /// </summary>
        public void Dispose() => _pool?.Despawn(this);

        protected virtual void OnFollowTargetSet(Transform followTarget) { }

        protected virtual void OnPositionSet(Vector3 position) { }

        protected abstract void OnSpawnedImpl();

        protected abstract void OnDespawnedImpl();
    }
}
