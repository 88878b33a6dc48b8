/*
 * Tap specialization of ContextualGlobeInput, paired with PositionConstraintData. It is built by
 * Zenject with the shared TapGestureRecognizer, and every state change of that recognizer is
 * forwarded to the base class's HandleTapGesture.
 */
using DigitalRubyShared;
using Zenject;
using JetBrains.Annotations;
using UnityEngine;

namespace Evdarel.GlobeInput
{
    [UsedImplicitly]
    public sealed class TapGlobeInput : ContextualGlobeInput<PositionConstraintData, TapGestureRecognizer>
    {
        public TapGlobeInput(
            Camera raycastCamera,
            IContextualInputSettings contextualInputSettings,
            FingersScript fingersScript,
            TapGestureRecognizer gestureRecognizer)
            : base(raycastCamera, contextualInputSettings, fingersScript, gestureRecognizer)
        {
        }

        protected override void OnGestureStateUpdated(GestureRecognizer gesture)
        {
            HandleTapGesture(gesture);
        }
    }
}
