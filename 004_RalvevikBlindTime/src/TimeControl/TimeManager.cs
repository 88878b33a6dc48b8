/*
 * Stores a time scale that starts at 1 and cannot go below zero, and raises TimeScaleChanged on
 * every set.
 */
using System;
using UnityEngine;
using UnityEngine.Scripting;

namespace Ralvevik.BlindTime.TimeControl {
    [Preserve]
    public sealed class TimeManager : ITimeManager {
        public float TimeScale {
            get => _timeScale;
            set {
                // A value of -0.5 is stored and reported as 0.
                _timeScale = Mathf.Max(0.0f, value);
                TimeScaleChanged?.Invoke(_timeScale);
            }
        }

        private float _timeScale = 1f;

        public event Action<float> TimeScaleChanged;
    }
}
