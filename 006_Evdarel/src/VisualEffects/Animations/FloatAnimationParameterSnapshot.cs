/*
 * Stores a parameter hash and a float fixed at construction; Activate writes that value to the
 * given Animator through SetFloat and can be called any number of times.
 */
using UnityEngine;

namespace Evdarel.VisualEffects.Animations
{
    public sealed class FloatAnimationParameterSnapshot : IAnimationParameterSnapshot
    {
        private readonly int _parameterHash;
        private readonly float _value;

        public FloatAnimationParameterSnapshot(int parameterHash, float value)
        {
            _parameterHash = parameterHash;
            _value = value;
        }

        public void Activate(Animator animator)
        {
            animator.SetFloat(_parameterHash, _value);
        }
    }
}
