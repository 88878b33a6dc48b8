/*
 * Pooled fire effect placed over a country's tile on the globe. Zenject injects globe info, the
 * child particle systems and a coroutine dispatcher. The pool calls OnSpawned, which starts every
 * particle system and keeps the pool, and the presenter then calls Setup to position the view.
 * Dispose stops the particles and despawns the view only after a coroutine has waited for them to
 * finish, so fading particles are not cut off. The nested Factory is the placeholder the installer
 * binds to the memory pool.
 */
using System;
using Ralvevik.BlindTime.Coroutines;
using Evdarel.Countries;
using Evdarel.Globe;
using Evdarel.Rockets.Effects;
using Evdarel.VisualEffects.VFX;
using JetBrains.Annotations;
using UnityEngine;
using Zenject;
using static Ralvevik.BlindUtilities.DebugUtilities.BlindAssertions;

namespace Evdarel.Superweapons.NationFire
{
    public sealed class NationFireView : MonoBehaviour, IPoolable<IMemoryPool>, IDisposable
    {
        [SerializeField] private SuperweaponEffectsTrigger _fireSpawner;

        private GlobeInfo                     _globeInfo;
        private IMemoryPool                   _pool;
        private ICoroutineDispatcher          _coroutineDispatcher;
        private ParticleSystem[]              _particles;
        private WaitForParticlesToFinish _particlesFinishCoroutine;

        public Transform FireSpawner => _fireSpawner.transform;

        [Inject]
        public void Init(GlobeInfo globeInfo, 
                         ParticleSystem[] particles, 
                         ICoroutineDispatcher coroutineDispatcher)
        {
            _globeInfo = globeInfo.AssertNotNull();
            _particles = particles.AssertNotNull();
            // One wait object is built per view and reused by every Dispose of it.
            _particlesFinishCoroutine = new WaitForParticlesToFinish(particles);
            _coroutineDispatcher = coroutineDispatcher.AssertNotNull();
        }

        public void Setup(ICountry country)
        {
            ICountryInfo info = _globeInfo.Tiles[country.GraphId];
            Transform tr = transform;
            // Scaling by 1.02 puts the view 2% further from the world origin than the tile, which
            // lifts it along the radius of a globe centred there.
            tr.position = info.Transform.position * 1.02f;
            // Forward points along that same outward direction from the origin.
            tr.forward = tr.position.normalized;
        }

        public void OnSpawned(IMemoryPool pool)
        {
            for (int i = 0; i < _particles.Length; i++)
                _particles[i].Play();
            
            // Kept for Dispose, which needs it to return the view to the pool.
            _pool = pool;
        }

        public void OnDespawned() { }

        public void Dispose()
        {
            for (int i = 0; i < _particles.Length; i++)
                _particles[i].Stop();
            _coroutineDispatcher.Run(_particlesFinishCoroutine, _ =>
            {
                // Despawn runs in the coroutine's completion callback, after the particles finish,
                // and only then is the stored pool cleared.
                _pool.Despawn(this);
                _pool = null;
            });
        }

        [UsedImplicitly]
        public sealed class Factory : PlaceholderFactory<NationFireView> { }
    }
}
