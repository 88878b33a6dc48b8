/*
 * Holds a hashed Animator parameter and a bool fixed at construction, and writes them to whichever
 * Animator is passed to Activate, so one snapshot can be applied repeatedly.
 */
using UnityEngine;

namespace Evdarel.VisualEffects.Animations
{
    public sealed class BooleanAnimationParameterSnapshot : IAnimationParameterSnapshot
    {
        private readonly int _parameterHash;
        private readonly bool _value;

        public BooleanAnimationParameterSnapshot(int parameterHash, bool value)
        {
            _parameterHash = parameterHash;
            _value = value;
        }

        public void Activate(Animator animator)
        {
            animator.SetBool(_parameterHash, _value);
        }
    }
}
