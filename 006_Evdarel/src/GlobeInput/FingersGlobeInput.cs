using System.Collections.Generic;
using Ralvevik.BlindUtilities.DebugUtilities;
using DigitalRubyShared;
using JetBrains.Annotations;

namespace Evdarel.GlobeInput
{
    /// <summary>
    /// Wrapper on the FingersScript gestures. 
    /// </summary>
    /// <typeparam name="TRecognizer">Any gesture recognizer type in Fingers package</typeparam>
    [UsedImplicitly]
    public abstract class FingersGlobeInput<TRecognizer> : System.IDisposable
        where TRecognizer : GestureRecognizer
    {
        private readonly FingersScript _fingersScript;
        protected readonly TRecognizer GestureRecognizer;
        private readonly List<GestureTouch> _touchCache;
        private bool                        _isSuspended;

        public FingersGlobeInput(FingersScript fingersScript, TRecognizer gestureRecognizer)
        {
            _fingersScript = fingersScript.AssertNotNull();
            GestureRecognizer = gestureRecognizer.AssertNotNull();
            _touchCache = new List<GestureTouch>();
            // Starts suspended. Nothing is received until Resume subscribes and registers the
            // gesture.
            _isSuspended = true;
        }

        /// <summary>
        /// Ingores any input until Resume is called
        /// </summary>
        public void Suspend()
        {
            if (_isSuspended)
                return;

            // Unsubscribes before ending touches, so ending them raises no callback in this
            // wrapper.
            GestureRecognizer.StateUpdated -= OnGestureStateUpdated;
            _touchCache.Clear();
            // The tracked touches are copied into a separate list, so the recognizer's own
            // collection is not what is passed back to it.
            _touchCache.AddRange(GestureRecognizer.CurrentTrackedTouches);
            GestureRecognizer.ProcessTouchesEnded(_touchCache);
            _isSuspended = true;
        }

        /// <summary>
        /// Subscribes on raw input for the Fingers plugin input
        /// </summary>
        public void Resume()
        {
            if (!_isSuspended)
                return;

            // Cancels touches left over from before, so the gesture starts clean. This runs before
            // subscribing, so the cancel raises no callback here.
            GestureRecognizer.ProcessTouchesCancelled(GestureRecognizer.CurrentTrackedTouches);
            GestureRecognizer.StateUpdated += OnGestureStateUpdated;
            _fingersScript.AddGesture(GestureRecognizer);
            _isSuspended = false;
        }

        /// <summary>
        /// Removes all glbal input subscriptions
        /// </summary>
        public void Dispose()
        {
            // Suspend leaves the gesture registered, so it is removed here as well.
            _fingersScript.RemoveGesture(GestureRecognizer);
        }

        /// <summary>
        /// Expects StateUpdated callback of the GestureRecognizer that is passed to handle current gesture state
        /// </summary>
        protected abstract void OnGestureStateUpdated(GestureRecognizer gesture);
    }
}
