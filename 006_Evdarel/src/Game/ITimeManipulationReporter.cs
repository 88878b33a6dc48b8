/*
 * Reports time scale changes; TimeEventType has one value for each ITimeManipulationService
 * method.
 */
using UnityEngine;

namespace Evdarel.Game
{
    public interface ITimeManipulationReporter
    {
        void OnTimeScaleChanged(TimeEventType timeEvent);
    }

    public enum TimeEventType
    {
        FastForward,
        SlowDown,
        Reset
    }
}
