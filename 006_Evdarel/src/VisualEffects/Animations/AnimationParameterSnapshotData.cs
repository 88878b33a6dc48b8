/*
 * Serialized description of one Animator parameter that CreateSnapshot turns into the matching
 * snapshot type, hashing the name once so Activate can set the parameter by ID.
 */
using System;
using UnityEngine;

namespace Evdarel.VisualEffects.Animations
{
    [Serializable]
    public struct AnimationParameterSnapshotData
    {
        [SerializeField] private string _name;
        [SerializeField] private AnimatorControllerParameterType _type;
        [SerializeField] private float _value;

        public IAnimationParameterSnapshot CreateSnapshot()
        {
            int hash = Animator.StringToHash(_name);
            switch (_type)
            {
                case AnimatorControllerParameterType.Float:
                    return new FloatAnimationParameterSnapshot(hash, _value);
                case AnimatorControllerParameterType.Int:
                    // Convert.ToInt32 rounds to the nearest integer with ties to even, so a stored
                    // 2.5 becomes 2 and 3.5 becomes 4.
                    return new IntAnimationParameterSnapshot(hash, Convert.ToInt32(_value));
                case AnimatorControllerParameterType.Bool:
                    // Any nonzero stored value becomes true.
                    return new BooleanAnimationParameterSnapshot(hash, Convert.ToBoolean(_value));
                case AnimatorControllerParameterType.Trigger:
                    return new TriggerAnimationParameterSnapshot(hash);
                // Reached for any parameter type other than the four handled above.
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
