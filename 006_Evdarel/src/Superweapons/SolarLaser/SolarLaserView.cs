/*
 * Scene view of the solar laser whose motion is driven entirely by outside calls passing progress,
 * positions and angles. It scales and places itself along curves while rising, spins about the
 * radial axis while attacking, and on disappearing stops its effects and hands its disposal to a
 * disappear effect. As a pooled object, it restores its view zombies when despawned.
 */
using System;
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.Data.ScriptableData;
using Evdarel.Rockets.View;
using Evdarel.Rockets.ViewZombies;
using Evdarel.Utilities;
using Evdarel.VisualEffects.GlobeEffects;
using UnityEngine;
using Zenject;

namespace Evdarel.Superweapons.SolarLaser
{
    public sealed class SolarLaserView : MonoBehaviour, IPoolable
    {
        [SerializeField] private CurveScriptable _scalingCurve;
        [SerializeField] private CurveScriptable _ascensionCurve;
        [SerializeField] private AnimationClip _openAnimation;
        [SerializeField] private Transform _laserImpactTransform;
        [SerializeField] private ParticlesViewZombie _impactViewZombie;
        [SerializeField] private ParticleSystem[] _particlesToStop;
        [SerializeField] private BrushSelection _impactBrush;
        [SerializeField] private FloatScriptable _rotationSpeed;

        private Animator _animator;
        private Transform _transform;
        private Vector3 _originalScale;
        private ManualAnimationControl _openAnimationControl;
        private IDisappearView _disappearView;
        private IViewZombie[] _zombies;

        public BrushSelection ImpactBrush => _impactBrush;
        public float RotationSpeed => _rotationSpeed.Float;

        [Inject]
        private void Init(Animator animator, IDisappearView disappearView, IViewZombie[] zombies)
        {
            _disappearView = disappearView.AssertNotNull();
            _animator = animator.AssertNotNull();
            _zombies = zombies.AssertNotNull();
        }

        /// <summary>
        /// Progress drives three things at once: the ascension curve picks how far along start to
        /// finish the view sits, the scaling curve multiplies the scale cached in Awake, and the
        /// open clip is sampled at the raw progress; if the ascension curve returns 0.25, the view
        /// sits a quarter of the way.
        /// </summary>
        public void Ascend(Vector3 start, Vector3 finish, float progress, Quaternion rotation)
        {
            var extendProgress = _ascensionCurve.Curve.Evaluate(progress);
            var position = Vector3.Lerp(start, finish, extendProgress);

            _transform.localScale = _scalingCurve.Curve.Evaluate(progress) * _originalScale;
            _transform.SetPositionAndRotation(position, rotation);
            _openAnimationControl.Sample(progress);
        }

        public void SetupLaserImpact(float distanceToGlobe)
        {
            // Places the impact point distanceToGlobe units from the view, opposite to its own up
            // axis.
            var impactPosition = _transform.position - distanceToGlobe * _transform.up;
            _laserImpactTransform.position = impactPosition;
        }

        public void MoveAttacking(Vector3 position, Quaternion rotation, float rotationAngle)
        {
            // The extra spin is about the axis from the world origin through position and is
            // applied on top of the given rotation, so rotationAngle in degrees turns the view
            // about that radial line.
            var rotationMotion = Quaternion.AngleAxis(rotationAngle, position.normalized);
            _transform.SetPositionAndRotation(position, rotationMotion * rotation);
        }

        public void Disappear(IDisposable viewDisposable)
        {
            for (var i = 0; i < _particlesToStop.Length; i++)
            {
                // StopEmittingAndClear also removes particles already alive, and false limits the
                // stop to this system, not its children.
                _particlesToStop[i].Stop(false, ParticleSystemStopBehavior.StopEmittingAndClear);
            }

            _impactViewZombie.TearDown();
            _disappearView.Disappear(viewDisposable);
        }

        private void Awake()
        {
            _transform = transform;
            _originalScale = _transform.localScale;
            // Uses the animator received in Init.
            _openAnimationControl = new ManualAnimationControl(_animator, _openAnimation);
        }

        private void OnDestroy()
        {
            _openAnimationControl.Dispose();
        }

        public void OnDespawned()
        {
            for (var i = 0; i < _zombies.Length; i++)
            {
                _zombies[i].Unzombify();
            }
        }

        public void OnSpawned()
        {
        }
    }
}
