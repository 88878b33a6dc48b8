/*
 * Publishes pan movement as Vector2 deltas. The base constructor starts the wrapper suspended and
 * this constructor does not resume it, so no values arrive until Resume is called.
 */
using DigitalRubyShared;
using JetBrains.Annotations;
using UniRx;
using UnityEngine;

namespace Evdarel.GlobeInput
{
    [UsedImplicitly]
    public sealed class FingersRotationInput<TRecognizer> : FingersGlobeInput<TRecognizer>, IObservableInput<Vector2>
        where TRecognizer : GestureRecognizer
    {
        public System.IObservable<Vector2> Observable => _subject;

        public FingersRotationInput(FingersScript fingersScript, TRecognizer gestureRecognizer)
            : base(fingersScript, gestureRecognizer)
        {
            _subject = new Subject<Vector2>();
        }

        protected override void OnGestureStateUpdated(GestureRecognizer gesture)
        {
            // Only the Executing state emits. Began, Ended and the other states produce nothing.
            if (gesture.State == GestureRecognizerState.Executing)
                _subject.OnNext(new Vector2(gesture.DeltaX, gesture.DeltaY));
        }

        private readonly Subject<Vector2> _subject;
    }
}
