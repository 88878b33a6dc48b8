/*
 * Plays the solar laser's sail animations by hand from a game action's progress, opening the sails
 * early in the action and closing them near its end.
 */
using Evdarel.Rockets.Effects;
using Evdarel.Utilities;
using UnityEngine;
using Zenject;
using Ralvevik.BlindUtilities.DebugUtilities;

namespace Evdarel.Superweapons.SolarLaser
{
    public sealed class SolarLaserMoveAnimation : GameActionProgressListener
    {
        [SerializeField, Range(0f, 1f)]
        private float _openSailsUntil;
        [SerializeField, Range(0f, 1f)]
        private float _closeSailsAfter;
        [SerializeField]
        private AnimationClip _openSailsClip;
        [SerializeField]
        private AnimationClip _closeSailsClip;
        private ManualAnimationControl _openSailsAnimation;
        private ManualAnimationControl _closeSailsAnimation;
        private Animator _animator;

        [Inject]
        private void Init(Animator animator)
        {
            _animator = animator.AssertNotNull();
        }

        /// <inheritdoc />
        public override void OnProgress(float progress)
        {
            // Mathf.InverseLerp clamps to 0..1, so with openSailsUntil 0.2 and closeSailsAfter
            // 0.8, progress 0.1 samples the open clip at 0.5, progress 0.5 holds it fully open,
            // and 0.9 samples the close clip at 0.5.
            if (progress < _closeSailsAfter)
                _openSailsAnimation.Sample(Mathf.InverseLerp(0f, _openSailsUntil, progress));
            else
                _closeSailsAnimation.Sample(Mathf.InverseLerp(_closeSailsAfter, 1, progress));
        }

        private void Awake()
        {
            // Relies on Init having supplied the animator before Awake runs.
            _openSailsAnimation = new ManualAnimationControl(_animator, _openSailsClip);
            _closeSailsAnimation = new ManualAnimationControl(_animator, _closeSailsClip);
        }

        private void OnDestroy()
        {
            // Both controls are created in Awake and released here.
            _openSailsAnimation.Dispose();
            _closeSailsAnimation.Dispose();
        }
    }
}
