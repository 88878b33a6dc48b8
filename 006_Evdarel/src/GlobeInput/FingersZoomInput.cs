/*
 * Turns a two-finger gesture into a stream of changes in the distance between the fingers. Unlike
 * the rotation input, the constructor calls Resume, so the recognizer is registered and listening
 * as soon as the object exists. A baseline distance is taken at Began, and each Executing update
 * emits the change since the previous update.
 */
using System.Collections.Generic;
using DigitalRubyShared;
using JetBrains.Annotations;
using UniRx;
using UnityEngine;

namespace Evdarel.GlobeInput
{
    [UsedImplicitly]
    public sealed class FingersZoomInput<TRecognizer> : FingersGlobeInput<TRecognizer>, IObservableInput<float>
        where TRecognizer : GestureRecognizer
    {
        public System.IObservable<float> Observable => _subject;

        public FingersZoomInput(FingersScript fingersScript, TRecognizer gestureRecognizer)
            : base(fingersScript, gestureRecognizer)
        {
            _subject = new Subject<float>();
            Resume();
        }

        protected override void OnGestureStateUpdated(GestureRecognizer gesture)
        {
            IReadOnlyList<GestureTouch> currentTouches = gesture.CurrentTrackedTouches;
            GestureRecognizerState      state          = gesture.State;

            switch (state)
            {
                case GestureRecognizerState.Began:
                    // Records the starting distance, so the first Executing update measures from
                    // here.
                    _touchesDistance = GetTouchesDistance(currentTouches);
                    break;
                case GestureRecognizerState.Executing:
                    float newDistance = GetTouchesDistance(currentTouches);
                    // The emitted values are incremental: a baseline of 100 followed by updates at
                    // 110 and 105 emits +10, then -5.
                    _subject.OnNext(newDistance - _touchesDistance);
                    _touchesDistance = newDistance;
                    break;
            }
        }

        /// <summary>
        /// Reads touches 0 and 1 without a count check, so the state must come with at least two
        /// tracked touches.
        /// </summary>
        private static float GetTouchesDistance(IReadOnlyList<GestureTouch> currentTouches)
        {
            GestureTouch firstTouch  = currentTouches[0];
            GestureTouch secondTouch = currentTouches[1];

            return Vector2.Distance(new Vector2(firstTouch.X,  firstTouch.Y),
                                    new Vector2(secondTouch.X, secondTouch.Y));
        }

        private readonly Subject<float> _subject;
        private          float          _touchesDistance;
    }
}
