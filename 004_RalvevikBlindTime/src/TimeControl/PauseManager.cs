/*
 * Sets the pause flag on each registered pausable in list order. An object added later keeps its
 * own flag until the next Pause or Unpause.
 */
using System.Collections.Generic;
using UnityEngine.Scripting;

namespace Ralvevik.BlindTime.TimeControl {
    public class PauseManager : IPause {
        private readonly List<IPausable> _pausables;

        [Preserve]
        public PauseManager(List<IPausable> pausables) {
            // A given list is kept by reference, so later changes the caller makes to it show
            // here; null gives an empty list.
            _pausables = pausables ?? new List<IPausable>();
        }

        public void Pause() {
            for (var i = 0; i < _pausables.Count; i++) {
                _pausables[i].IsPaused = true;
            }
        }

        public void Unpause() {
            for (var i = 0; i < _pausables.Count; i++) {
                _pausables[i].IsPaused = false;
            }
        }

        public void AddPausable(IPausable pausable) {
            _pausables.Add(pausable);
        }

        public void RemovePausable(IPausable pausable) {
            _pausables.Remove(pausable);
        }
    }
}
