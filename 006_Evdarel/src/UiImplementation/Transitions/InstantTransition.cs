/*
 * A transition with no visual effect: it only runs the callback.
 */
using System;
using Evdarel.UiSystem.BaseTypes;
using UnityEngine;

namespace Evdarel.UiImplementation.Transitions
{
    [CreateAssetMenu(fileName = "InstantTransition", menuName = "FS/UI/Transitions/Instant")]
    public class InstantTransition : UiTransition
    {
        public override void Transition(Transform target, Action callWhenFinished)
        {
            // Called right away, so the caller goes on in the same frame.
            callWhenFinished?.Invoke();
        }
    }
}
