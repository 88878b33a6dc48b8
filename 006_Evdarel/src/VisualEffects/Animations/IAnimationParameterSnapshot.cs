/*
 * Activates a snapshot of animation parameters on the given Unity Animator.
 */
using UnityEngine;

namespace Evdarel.VisualEffects.Animations
{
    public interface IAnimationParameterSnapshot
    {
        void Activate(Animator animator);
    }
}
