/*
 * Moves a pooled rocket's visual along an easing trajectory as a game action view. OnStarted
 * zeroes the scale, places the rocket at the trajectory start and subscribes to the loop manager.
 * OnProgress samples the trajectory and scale curve into target values, which OnUpdate hands to
 * the weapon movement each frame. Dispose unsubscribes, tears down attached views, hides
 * trajectories and the rocket, then waits on the main thread for every view zombie to report
 * completion. Only then does it unzombify them and dispose the pool item.
 */
using System;
using Ralvevik.BlindTime.Update.Listeners;
using Ralvevik.BlindTime.Update.Managers;
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.Data.ScriptableData;
using Evdarel.Easings;
using Evdarel.GameActions;
using Evdarel.Rockets.Movement;
using Evdarel.Rockets.ViewZombies;
using Evdarel.Trajectories;
using Evdarel.Utilities;
using Evdarel.VisualEffects.GlobeEffects;
using Evdarel.VisualEffects.PluginHelpers.RocketCompletionHelpers;
using JetBrains.Annotations;
using UniRx;
using UnityEngine;
using Zenject;

namespace Evdarel.Rockets.View
{
    public sealed class RocketView : MonoBehaviour, IUpdateable, IGameActionView, IDisposable
    {
        [SerializeField] private GameObject _defendTarget;
        [SerializeField] private BrushSelection _impactBrush;
        [SerializeField] private CurveScriptable _scaleCurve;

        private ITrajectoryRenderer _trajectoryRenderer;
        private Vector3 _targetPosition;
        private Quaternion _targetRotation;
        private float _movementProgress;
        /// <summary>
        /// Assigned through the Trajectory setter. It must be set before OnStarted, OnProgress or
        /// ShowTrajectory, because all three sample it.
        /// </summary>
        private Easing _trajectory;
        private IViewZombie[] _zombies;
        private ITearDownView[] _tearDownViews;
        /// <summary>
        /// Sized to the zombie count in Init and refilled on each Dispose, so the same array is
        /// reused across pool cycles.
        /// </summary>
        private IObservable<Unit>[] _zombieCompletion;

        private IWeaponMovement _weaponMovement;
        private ILoopManager _updateManager;

        private MonoDisposablePoolItem _poolItem;

        public int ModelId { get; set; }

        public BrushSelection ImpactBrush => _impactBrush;
        public int UpdatePriority => 0;
        public Easing Trajectory { set => _trajectory = value;}

        public void ShowTrajectory()
        {
            _trajectoryRenderer.ShowTrajectory(_trajectory);
        }

        [UsedImplicitly, Inject]
        private void Init(
            ITrajectoryRenderer trajectoryRenderer,
            [InjectOptional] IWeaponMovement weaponMovement,
            ILoopManager updateManager,
            IViewZombie[] zombies,
            ITearDownView[] tearDownViews,
            MonoDisposablePoolItem poolItem)
        {
            _trajectoryRenderer = trajectoryRenderer.AssertNotNull();
            _zombies = zombies;
            _tearDownViews = tearDownViews;
            // Without an injected movement, an InstantWeaponMovement is used.
            _weaponMovement = weaponMovement ?? new InstantWeaponMovement();
            _updateManager = updateManager.AssertNotNull();
            _zombieCompletion = new IObservable<Unit>[_zombies.Length];
            _poolItem = poolItem
                .AssertNotNull();
        }

        public void OnStarted()
        {
            // Scale stays zero until the first OnProgress evaluates the scale curve.
            transform.localScale = Vector3.zero;
            var (position, rotation) = _trajectory.SampleWithTangentOrientation(0);
            transform.SetPositionAndRotation(position, rotation);
            _updateManager.SubscribeTimeDependant(this);
        }

        public void Start()
        {
            HideDefendMarker();
        }

        public void OnProgress(float progress)
        {
            _movementProgress = progress;
            // Only the targets are stored here. The transform follows in OnUpdate through the
            // weapon movement, which also receives the progress.
            var (position, rotation) = _trajectory.SampleWithTangentOrientation(progress);
            _targetPosition = position;
            _targetRotation = rotation;
            // Scale is set directly; for example, a curve value of 0.5 at progress 0.2 gives half
            // size.
            transform.localScale = Vector3.one * _scaleCurve.Curve.Evaluate(progress);
        }

        public void OnUpdate(float deltaTime)
        {
            _weaponMovement.MoveTo(transform, new MovementData(_targetPosition, _targetRotation, _movementProgress), deltaTime);
        }

        public void OnCompleted()
        {
            HideDefendMarker();
        }

        public void OnInterrupted()
        {
            HideDefendMarker();
        }

        public void Dispose()
        {
            _updateManager.UnsubscribeTimeDependant(this);
            for (int i = 0; i < _tearDownViews.Length; ++i)
            {
                _tearDownViews[i].TearDown();
            }
            _trajectoryRenderer.HideTrajectories();
            transform.localScale = Vector3.zero;
            for (int i = 0; i < _zombies.Length; ++i)
            {
                // Read after the TearDown calls above, because the zombie classes shown create
                // their completion subject in TearDown.
                _zombieCompletion[i] = _zombies[i].WaitForCompletion;
            }
            _zombieCompletion
                .WhenAll()
                .ObserveOnMainThread()
                .Subscribe(_ =>
                {
                    for (int i = 0; i < _zombies.Length; ++i)
                    {
                        _zombies[i].Unzombify();
                    }
                    // Runs only after every zombie has been unzombified, so reattached parts are
                    // back in place before the item is disposed.
                    _poolItem.Dispose();
                });
        }

        public void ShowDefendMarker()
        {
            _defendTarget.SetActive(true);
        }

        public void HideDefendMarker()
        {
            _defendTarget.SetActive(false);
        }
    }
}
