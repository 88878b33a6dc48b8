// Stand-in for Fingers' (DigitalRubyShared) tap and pan gesture recognizers.
using System.Collections.Generic;
using UnityEngine;

namespace DigitalRubyShared
{
    /// <summary>Ends when the touches lift within ThresholdSeconds without moving ThresholdUnits, NumberOfTapsRequired times.</summary>
    public class TapGestureRecognizer : GestureRecognizer
    {
        private float _tapStart;
        private float _lastTapEnd;
        private int _tapCount;

        public int NumberOfTapsRequired { get; set; } = 1;
        public float ThresholdSeconds { get; set; } = 0.35f;
        public float ThresholdUnits { get; set; } = 0.35f;

        protected override void TouchesBegan(IEnumerable<GestureTouch> touches)
        {
            var now = Time.unscaledTime;
            if (_tapCount > 0 && now - _lastTapEnd > ThresholdSeconds)
                _tapCount = 0;
            _tapStart = now;
            CalculateFocus(CurrentTrackedTouches, _tapCount == 0);
            TrackCurrentTrackedTouchesStartLocations();
            SetState(GestureRecognizerState.Possible);
        }

        protected override void TouchesMoved()
        {
            CalculateFocus(CurrentTrackedTouches);
            if (DistanceFromStartLocations() > ThresholdUnits)
                SetState(GestureRecognizerState.Failed);
        }

        protected override void TouchesEnded()
        {
            CalculateFocus(CurrentTrackedTouches);
            var now = Time.unscaledTime;
            if (now - _tapStart > ThresholdSeconds || DistanceFromStartLocations() > ThresholdUnits ||
                Distance(DistanceX, DistanceY) > ThresholdUnits)
            {
                SetState(GestureRecognizerState.Failed);
                return;
            }

            _lastTapEnd = now;
            if (++_tapCount >= NumberOfTapsRequired)
                SetState(GestureRecognizerState.Ended);
        }

        protected override void ResetState() => _tapCount = 0;
    }

    /// <summary>Begins once the focus moves ThresholdUnits, then reports Executing with DeltaX/Y on each move.</summary>
    public class PanGestureRecognizer : GestureRecognizer
    {
        public float ThresholdUnits { get; set; } = 0.2f;

        protected override void TouchesBegan(IEnumerable<GestureTouch> touches)
        {
            if (State == GestureRecognizerState.Possible)
                CalculateFocus(CurrentTrackedTouches, true);
        }

        protected override void TouchesMoved()
        {
            if (CurrentTrackedTouches.Count < MinimumNumberOfTouchesToTrack)
                return;
            CalculateFocus(CurrentTrackedTouches);
            if (State == GestureRecognizerState.Possible)
            {
                if (Distance(DistanceX, DistanceY) >= ThresholdUnits)
                    SetState(GestureRecognizerState.Began);
            }
            else
                SetState(GestureRecognizerState.Executing);
        }

        protected override void TouchesEnded()
        {
            if (State == GestureRecognizerState.Began || State == GestureRecognizerState.Executing)
            {
                CalculateFocus(CurrentTrackedTouches);
                SetState(GestureRecognizerState.Ended);
            }
            else
                SetState(GestureRecognizerState.Failed);
        }
    }
}
