/*
 * Exposes a time scale and raises an event with each newly set value.
 */
using System;

namespace Ralvevik.BlindTime.TimeControl {
    public interface ITimeManager {
        float TimeScale { get; set; }
        event Action<float> TimeScaleChanged;
    }
}
