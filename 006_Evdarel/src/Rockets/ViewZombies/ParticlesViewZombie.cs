/*
 * Keeps a rocket's particle systems playing out after the rocket is torn down. Awake wraps each
 * particle system's transform in a DetachObject. TearDown detaches them, stops emission while
 * letting live particles finish, creates a fresh completion subject and subscribes to the loop
 * manager. OnUpdate completes that subject once no particles are alive, and Unzombify unsubscribes
 * and reattaches the transforms.
 */
using System;
using Ralvevik.BlindTime.Update.Listeners;
using Ralvevik.BlindTime.Update.Managers;
using Evdarel.Rockets.View;
using Evdarel.Utilities;
using Evdarel.VisualUtilities;
using JetBrains.Annotations;
using UniRx;
using UnityEngine;
using Zenject;

namespace Evdarel.Rockets.ViewZombies
{
    public sealed class ParticlesViewZombie : MonoBehaviour, ITearDownView, IViewZombie, IUpdateable
    {
        [SerializeField] private ParticleSystem[] _particles;
        
        private AsyncSubject<Unit> _completion;
        
        private ILoopManager _updateManager;

        private DetachObject[] _detachObjects;

        public int UpdatePriority => 0;

        /// <summary>
        /// Null until the first TearDown, which replaces it on every call so each teardown gets its
        /// own completion.
        /// </summary>
        public IObservable<Unit> WaitForCompletion => _completion;
        
        [UsedImplicitly]
        [Inject]
        public void Init(ILoopManager updateManager)
        {
            _updateManager = updateManager;
        }

        public void Awake()
        {
            _detachObjects = new DetachObject[_particles.Length];
            for (int i = 0; i < _detachObjects.Length; i++)
            {
                _detachObjects[i] = new DetachObject(_particles[i].transform);
            }
        }

        public void TearDown()
        {
            _completion = new AsyncSubject<Unit>();
            for (int i = 0; i < _detachObjects.Length; i++)
            {
                _detachObjects[i].Detach();
            }

            for (int i = 0; i < _particles.Length; i++)
            {
                // StopEmitting with children included halts new particles but keeps existing ones
                // alive, and the liveness check in OnUpdate waits for those.
                _particles[i].Stop(true, ParticleSystemStopBehavior.StopEmitting);
            }
            
            _updateManager.SubscribeTimeDependant(this);
        }

        public void OnUpdate(float deltaTime)
        {
            if (_particles.AreParticlesAlive())
            {
                return;
            }
            
            // AsyncSubject emits the unit value and completes, so subscribers that join later
            // still receive it.
            _completion.OnCompletedWithValue(default);
            _updateManager.UnsubscribeTimeDependant(this);
        }

        public void Unzombify()
        {
            _updateManager.UnsubscribeTimeDependant(this);
            for (int i = 0; i < _detachObjects.Length; i++)
            {
                _detachObjects[i].Reattach();
            }
        }

        public void OnDestroy()
        {
            _updateManager.UnsubscribeTimeDependant(this);
        }
    }
}
