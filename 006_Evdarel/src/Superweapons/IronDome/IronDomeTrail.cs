/*
 * Animates one pooled trail effect. Awake gives the root a random rotation and picks a random spin
 * speed once per object. Spawning turns on emission and joins the game loop, where each update
 * spins the pivot. StopTrail only turns off emission, so the pivot keeps spinning until the trail
 * is despawned and leaves the loop.
 */
using Ralvevik.BlindTime.Update.Listeners;
using Ralvevik.BlindTime.Update.Managers;
using Ralvevik.BlindUtilities.DebugUtilities;
using UnityEngine;
using Zenject;

namespace Evdarel.Superweapons.IronDome
{
    public sealed class IronDomeTrail : MonoBehaviour, IPoolable, IUpdateable
    {
        [SerializeField]
        private Vector2 _angularSpeedRange;

        [SerializeField]
        private Transform _rootTransform;

        [SerializeField]
        private Transform _rotationPivot;

        [SerializeField]
        private TrailRenderer _renderer;

        private ILoopManager _loopManager;
        private float _angularSpeed;

        [Inject]
        private void Init(ILoopManager loopManager)
        {
            _loopManager = loopManager.AssertNotNull();
        }

        public int UpdatePriority => 0;

        public void OnUpdate(float deltaTime)
        {
            // _angularSpeed is in degrees per second. For example, a speed of 120 with a deltaTime
            // of 0.5 turns the pivot 60 degrees about its local forward axis.
            _rotationPivot.Rotate(Vector3.forward, _angularSpeed * deltaTime);
        }

        public void OnSpawned()
        {
            _renderer.emitting = true;
            _loopManager.SubscribeTimeDependant(this);
        }

        public void OnDespawned()
        {
            _loopManager.UnsubscribeTimeDependant(this);
        }

        /// <summary>
        /// Does not leave the loop; the trail keeps spinning until OnDespawned.
        /// </summary>
        public void StopTrail()
        {
            _renderer.emitting = false;
        }

        private void Awake()
        {
            // Awake runs once per object, so a pooled trail keeps this rotation and speed across
            // every respawn.
            _rootTransform.rotation = Random.rotation;
            // The x component is the lower bound and y the upper bound of the float range.
            _angularSpeed = Random.Range(_angularSpeedRange.x, _angularSpeedRange.y);
        }
    }
}
