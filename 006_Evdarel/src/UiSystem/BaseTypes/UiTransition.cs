/*
 * Base asset for transitions that act on a target Transform and report completion through a
 * callback.
 */
using System;
using UnityEngine;

namespace Evdarel.UiSystem.BaseTypes
{
    public abstract class UiTransition : ScriptableObject
    {
        public abstract void Transition(Transform target, Action callWhenFinished);
    }
}
