/*
 * Carries only the parameter hash, since a trigger has no value; each Activate call sets the
 * trigger on the given Animator.
 */
using UnityEngine;

namespace Evdarel.VisualEffects.Animations
{
    public sealed class TriggerAnimationParameterSnapshot : IAnimationParameterSnapshot
    {
        private readonly int _parameterHash;

        public TriggerAnimationParameterSnapshot(int parameterHash)
        {
            _parameterHash = parameterHash;
        }

        public void Activate(Animator animator)
        {
            animator.SetTrigger(_parameterHash);
        }
    }
}
