// Stand-in for Fingers' FingersScript: each frame turns Input's touches (and the left mouse button) into gesture touches.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DigitalRubyShared
{
    public class FingersScript : MonoBehaviour
    {
        private const int MouseTouchId = -1;

        private readonly List<GestureRecognizer> _gestures = new List<GestureRecognizer>();
        private readonly Dictionary<int, GestureTouch> _down = new Dictionary<int, GestureTouch>();

        /// <summary>
        /// This stays null until a FingersScript in the scene has run Awake, and it goes back to
        /// null when that one is destroyed. The real Fingers Instance creates a FingersScript
        /// object on first access if none exists.
        /// </summary>
        public static FingersScript Instance { get; private set; }

        public IReadOnlyList<GestureRecognizer> Gestures => _gestures;

        public bool AddGesture(GestureRecognizer gesture)
        {
            if (gesture == null || _gestures.Contains(gesture))
                return false;
            _gestures.Add(gesture);
            return true;
        }

        public void RemoveGesture(GestureRecognizer gesture) => _gestures.Remove(gesture);

        private void Awake() => Instance = this;

        private void OnDestroy()
        {
            if (Instance == this)
                Instance = null;
        }

        private void Update()
        {
            var began = new List<GestureTouch>();
            var moved = new List<GestureTouch>();
            var ended = new List<GestureTouch>();
            var cancelled = new List<GestureTouch>();
            var seen = new HashSet<int>();

            for (var i = 0; i < Input.touchCount; i++)
            {
                var touch = Input.GetTouch(i);
                var lifted = touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled;
                Collect(touch.fingerId, touch.position.x, touch.position.y, lifted,
                    touch.phase == TouchPhase.Canceled ? cancelled : ended, began, moved, seen);
            }

            var mouse = Input.mousePosition;
            if (Input.GetMouseButton(0) || _down.ContainsKey(MouseTouchId))
                Collect(MouseTouchId, mouse.x, mouse.y, !Input.GetMouseButton(0), ended, began, moved, seen);

            // A touch that is no longer reported has lifted where it was last seen.
            foreach (var id in _down.Keys.Where(id => !seen.Contains(id)).ToList())
            {
                ended.Add(_down[id]);
                _down.Remove(id);
            }

            foreach (var gesture in _gestures.ToList())
            {
                if (began.Count > 0)
                    gesture.ProcessTouchesBegan(began);
                if (moved.Count > 0)
                    gesture.ProcessTouchesMoved(moved);
                if (ended.Count > 0)
                    gesture.ProcessTouchesEnded(ended);
                if (cancelled.Count > 0)
                    gesture.ProcessTouchesCancelled(cancelled);
            }
        }

        private void Collect(int id, float x, float y, bool lifted, List<GestureTouch> liftList,
            List<GestureTouch> began, List<GestureTouch> moved, HashSet<int> seen)
        {
            seen.Add(id);
            var known = _down.TryGetValue(id, out var previous);
            var touch = known ? new GestureTouch(id, x, y, previous.X, previous.Y) : new GestureTouch(id, x, y, x, y);
            if (!known)
                began.Add(touch);
            else if (x != previous.X || y != previous.Y)
                moved.Add(touch);

            if (lifted)
            {
                liftList.Add(touch);
                _down.Remove(id);
            }
            else
                _down[id] = touch;
        }
    }
}
