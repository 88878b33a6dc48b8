/*
 * Animates the Semey launcher. OnSemeyStart resets the barrel, plays the turn-on snapshot and
 * subscribes to the update loop. Each OnSemeyShoot plays the shoot snapshot and starts a timed
 * barrel turn. OnSemeyEnd plays the turn-off snapshot and unsubscribes. Each turn adds
 * _rotationDegrees of yaw along _rotationCurve over _rotateTime, starting from wherever the barrel
 * currently is, so turns accumulate shot after shot.
 */
using Ralvevik.BlindTime.Update.Listeners;
using Ralvevik.BlindTime.Update.Managers;
using Evdarel.VisualEffects.Animations;
using UnityEngine;
using Zenject;
using static Ralvevik.BlindUtilities.DebugUtilities.BlindAssertions;

namespace Evdarel.Superweapons.SemeyLauncher
{
    public sealed class SemeyView : MonoBehaviour, IUpdateable
    {
        [SerializeField] private AnimationParameterSnapshotData _turnOnSnapshotData;
        [SerializeField] private AnimationParameterSnapshotData _turnOffSnapshotData;
        [SerializeField] private AnimationParameterSnapshotData _shootSnapshotData;

        [SerializeField] private AnimationCurve _rotationCurve;
        [SerializeField] private float          _rotationDegrees;
        [SerializeField] private float          _rotateTime;
        [SerializeField] private Transform      _rotateBarrel;

        private Animator                  _animator;
        private IAnimationParameterSnapshot _turnOnSnapshot;
        private IAnimationParameterSnapshot _turnOffSnapshot;
        private IAnimationParameterSnapshot _shootSnapshot;
        private ILoopManager              _updateManager;

        /// <summary>
        /// Rotation at the start of the current turn, to which the curve's yaw is added.
        /// </summary>
        private Quaternion _animatedRotation;
        /// <summary>
        /// Latest rotation applied to the barrel, which the next shot takes as its starting point.
        /// </summary>
        private Quaternion _prevRotation;

        private float _timer;

        public int UpdatePriority => 0;

        [Inject]
        public void Init(Animator animator, ILoopManager updateManager)
        {
            _animator = animator.AssertNotNull();
            _turnOnSnapshot = _turnOnSnapshotData.CreateSnapshot();
            _turnOffSnapshot = _turnOffSnapshotData.CreateSnapshot();
            _shootSnapshot = _shootSnapshotData.CreateSnapshot();
            _updateManager = updateManager.AssertNotNull();
        }

        public void OnSemeyStart()
        {
            _prevRotation = Quaternion.identity;
            _timer = 0;
            _turnOnSnapshot.Activate(_animator);
            _updateManager.SubscribeTimeDependant(this);
        }

        public void OnSemeyShoot()
        {
            // A shot during a running turn starts the new turn from the partly turned rotation and
            // restarts the timer.
            _animatedRotation = _prevRotation;
            _timer = _rotateTime;
            _shootSnapshot.Activate(_animator);
        }

        public void OnSemeyEnd()
        {
            _turnOffSnapshot.Activate(_animator);
            _updateManager.UnsubscribeTimeDependant(this);
        }

        /// <summary>
        /// Also unsubscribes here in case the object is destroyed before OnSemeyEnd runs.
        /// </summary>
        private void OnDestroy() { _updateManager.UnsubscribeTimeDependant(this); }

        public void OnUpdate(float deltaTime)
        {
            // Reapplied every frame, including when no turn is running.
            _rotateBarrel.localRotation = _prevRotation;
            if (_timer <= 0) return;
            _timer -= deltaTime;
            // Progress runs from 0 to 1 as the timer drops; with _rotateTime 0.5 and 0.4 left, the
            // curve is read at 1 - 0.8 = 0.2. The timer can go below zero on the last step, so the
            // input can exceed 1.
            float yaw = _rotationCurve.Evaluate(1 - _timer / _rotateTime) * _rotationDegrees;
            _prevRotation = _animatedRotation * Quaternion.Euler(0, yaw, 0);
            _rotateBarrel.localRotation = _prevRotation;
        }
    }
}
