// Stand-in for Fingers' (DigitalRubyShared) gesture base: touch tracking, focus, states, require-fail and simultaneous rules.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using UnityEngine;

namespace DigitalRubyShared
{
    public enum GestureRecognizerState
    {
        Possible,
        Began,
        Executing,
        Ended,
        EndPending,
        Failed
    }

    public readonly struct GestureTouch
    {
        public GestureTouch(int id, float x, float y, float previousX, float previousY)
        {
            Id = id;
            X = x;
            Y = y;
            PreviousX = previousX;
            PreviousY = previousY;
        }

        public int Id { get; }
        public float X { get; }
        public float Y { get; }
        public float PreviousX { get; }
        public float PreviousY { get; }
        public float DeltaX => X - PreviousX;
        public float DeltaY => Y - PreviousY;
    }

    public delegate void GestureRecognizerStateUpdatedDelegate(GestureRecognizer gesture);

    public abstract class GestureRecognizer
    {
        /// <summary>Screen pixels per distance unit (an inch at desktop density).</summary>
        public const float PixelsPerUnit = 96f;

        private readonly List<GestureTouch> _tracked = new List<GestureTouch>();
        private readonly HashSet<int> _ignored = new HashSet<int>();
        private readonly Dictionary<int, Vector2> _startLocations = new Dictionary<int, Vector2>();
        private readonly HashSet<GestureRecognizer> _simultaneous = new HashSet<GestureRecognizer>();
        private readonly List<GestureRecognizer> _dependents = new List<GestureRecognizer>();
        private GestureRecognizer _requireToFail;
        private bool _simultaneousWithAll;
        private bool _hasFocus;

        protected GestureRecognizer()
        {
            CurrentTrackedTouches = _tracked.AsReadOnly();
        }

        public event GestureRecognizerStateUpdatedDelegate StateUpdated;

        public GestureRecognizerState State { get; private set; }
        public ReadOnlyCollection<GestureTouch> CurrentTrackedTouches { get; }
        public int MinimumNumberOfTouchesToTrack { get; set; } = 1;
        public int MaximumNumberOfTouchesToTrack { get; set; } = 1;
        public float FocusX { get; private set; }
        public float FocusY { get; private set; }
        public float StartFocusX { get; private set; }
        public float StartFocusY { get; private set; }
        public float DeltaX { get; private set; }
        public float DeltaY { get; private set; }
        public float DistanceX => FocusX - StartFocusX;
        public float DistanceY => FocusY - StartFocusY;
        protected bool ClearTrackedTouchesOnEndOrFail { get; set; }

        /// <summary>This gesture can only end once that one has failed; it fails when that one begins.</summary>
        public GestureRecognizer RequireGestureRecognizerToFail
        {
            get => _requireToFail;
            set
            {
                _requireToFail?._dependents.Remove(this);
                _requireToFail = value;
                value?._dependents.Add(this);
            }
        }

        private bool IsActive => State != GestureRecognizerState.Possible || _tracked.Count > 0;
        private bool IsRunning => State == GestureRecognizerState.Began || State == GestureRecognizerState.Executing;

        public void AllowSimultaneousExecution(GestureRecognizer other)
        {
            _simultaneous.Add(other);
            other._simultaneous.Add(this);
        }

        public void AllowSimultaneousExecutionWithAllGestures() => _simultaneousWithAll = true;

        public void Reset()
        {
            _tracked.Clear();
            _ignored.Clear();
            _startLocations.Clear();
            _hasFocus = false;
            State = GestureRecognizerState.Possible;
            ResetState();
        }

        public void ProcessTouchesBegan(ICollection<GestureTouch> touches)
        {
            var added = new List<GestureTouch>();
            foreach (var touch in touches)
            {
                if (_tracked.Count >= MaximumNumberOfTouchesToTrack || _ignored.Contains(touch.Id) ||
                    _tracked.Any(t => t.Id == touch.Id))
                    continue;
                _tracked.Add(touch);
                added.Add(touch);
            }

            if (added.Count > 0)
                TouchesBegan(added);
        }

        public void ProcessTouchesMoved(ICollection<GestureTouch> touches)
        {
            if (UpdateTracked(touches))
                TouchesMoved();
        }

        public void ProcessTouchesEnded(ICollection<GestureTouch> touches)
        {
            var ids = touches.Select(t => t.Id).ToList();
            if (UpdateTracked(touches))
                TouchesEnded();
            _tracked.RemoveAll(t => ids.Contains(t.Id));
            _ignored.ExceptWith(ids);
        }

        public void ProcessTouchesCancelled(ICollection<GestureTouch> touches)
        {
            var ids = touches.Select(t => t.Id).ToList();
            var removed = _tracked.RemoveAll(t => ids.Contains(t.Id));
            _ignored.ExceptWith(ids);
            if (removed > 0 || State != GestureRecognizerState.Possible)
                SetState(GestureRecognizerState.Failed);
        }

        protected virtual void TouchesBegan(IEnumerable<GestureTouch> touches) { }

        protected virtual void TouchesMoved() { }

        protected virtual void TouchesEnded() { }

        /// <summary>Called after every SetState; the base raises StateUpdated.</summary>
        protected virtual void StateChanged() => StateUpdated?.Invoke(this);

        /// <summary>Called when the gesture returns to Possible after ending or failing.</summary>
        protected virtual void ResetState() { }

        /// <summary>Sets the focus to the centre of the touches; DeltaX/Y is the move since the last call.</summary>
        protected void CalculateFocus(ICollection<GestureTouch> touches, bool resetFocus = false)
        {
            if (touches.Count == 0)
                return;
            var x = touches.Average(t => t.X);
            var y = touches.Average(t => t.Y);
            if (resetFocus || !_hasFocus)
            {
                StartFocusX = FocusX = x;
                StartFocusY = FocusY = y;
                _hasFocus = true;
            }

            DeltaX = x - FocusX;
            DeltaY = y - FocusY;
            FocusX = x;
            FocusY = y;
        }

        /// <summary>
        /// This always divides by the fixed 96, whatever the screen's density. The real Fingers
        /// converts pixels using the device's own pixels per inch, so a threshold in units covers a
        /// shorter screen distance here than there on a dense display.
        /// </summary>
        protected float Distance(float pixels) => pixels / PixelsPerUnit;

        protected float Distance(float deltaX, float deltaY) => Distance(Mathf.Sqrt(deltaX * deltaX + deltaY * deltaY));

        protected void TrackCurrentTrackedTouchesStartLocations()
        {
            foreach (var touch in _tracked)
                _startLocations[touch.Id] = new Vector2(touch.X, touch.Y);
        }

        /// <summary>Largest distance in units of a tracked touch from its recorded start location.</summary>
        protected float DistanceFromStartLocations() =>
            _tracked.Where(t => _startLocations.ContainsKey(t.Id))
                .Select(t => Distance(t.X - _startLocations[t.Id].x, t.Y - _startLocations[t.Id].y))
                .DefaultIfEmpty(0f).Max();

        protected bool SetState(GestureRecognizerState value)
        {
            if (value == GestureRecognizerState.Began || value == GestureRecognizerState.Executing)
            {
                if (_requireToFail != null && _requireToFail.IsRunning)
                    value = GestureRecognizerState.Failed;
                else if (FingersScript.Instance != null && FingersScript.Instance.Gestures.Any(g => g != this && g.IsRunning && !CanRunWith(g)))
                    return false;
            }
            else if (value == GestureRecognizerState.Ended && _requireToFail != null && _requireToFail.IsActive)
                value = GestureRecognizerState.EndPending;

            State = value;
            StateChanged();

            var finished = value == GestureRecognizerState.Ended || value == GestureRecognizerState.Failed;
            if (finished)
            {
                // Touches still down after a fail (or an end, when asked) are ignored until they lift.
                if (value == GestureRecognizerState.Failed || ClearTrackedTouchesOnEndOrFail)
                {
                    _ignored.UnionWith(_tracked.Select(t => t.Id));
                    _tracked.Clear();
                }

                _startLocations.Clear();
                State = GestureRecognizerState.Possible;
                ResetState();
            }

            foreach (var dependent in _dependents.ToList())
            {
                if (IsRunning && dependent.IsActive)
                    dependent.SetState(GestureRecognizerState.Failed);
                else if (finished && dependent.State == GestureRecognizerState.EndPending)
                    dependent.SetState(value == GestureRecognizerState.Failed
                        ? GestureRecognizerState.Ended
                        : GestureRecognizerState.Failed);
            }

            return true;
        }

        private bool CanRunWith(GestureRecognizer other) =>
            _simultaneousWithAll || other._simultaneousWithAll || _simultaneous.Contains(other);

        private bool UpdateTracked(ICollection<GestureTouch> touches)
        {
            var any = false;
            foreach (var touch in touches)
            {
                var index = _tracked.FindIndex(t => t.Id == touch.Id);
                if (index < 0)
                    continue;
                _tracked[index] = touch;
                any = true;
            }

            return any;
        }
    }
}
