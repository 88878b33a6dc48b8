using System;
using UnityEngine;

namespace Evdarel.Utilities
{
    /// <summary>
    /// Poses the animator's object from a clip at a normalized time instead of letting it play.
    /// </summary>
    public sealed class ManualAnimationControl : IDisposable
    {
        private Animator _animator;
        private AnimationClip _clip;

        public ManualAnimationControl(Animator animator, AnimationClip clip)
        {
            _animator = animator;
            _clip = clip;
        }

        /// <summary>
        /// Progress is clamped to [0, 1]; after Dispose this does nothing.
        /// </summary>
        public void Sample(float progress)
        {
            if (_animator == null || _clip == null)
            {
                return;
            }

            _clip.SampleAnimation(_animator.gameObject, Mathf.Clamp01(progress) * _clip.length);
        }

        public void Dispose()
        {
            _animator = null;
            _clip = null;
        }
    }
}
