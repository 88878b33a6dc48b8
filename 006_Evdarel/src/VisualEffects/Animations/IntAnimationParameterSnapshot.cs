/*
 * Stores a parameter hash and an integer fixed at construction; each Activate call writes that
 * integer to the given Animator through SetInteger.
 */
using UnityEngine;

namespace Evdarel.VisualEffects.Animations
{
    public sealed class IntAnimationParameterSnapshot : IAnimationParameterSnapshot
    {
        private readonly int _parameterHash;
        private readonly int _value;

        public IntAnimationParameterSnapshot(int parameterHash, int value)
        {
            _parameterHash = parameterHash;
            _value = value;
        }

        public void Activate(Animator animator)
        {
            animator.SetInteger(_parameterHash, _value);
        }
    }
}
