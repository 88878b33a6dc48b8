/*
 * Sets Unity's target frame rate, either to a given value or to the current resolution's refresh
 * rate.
 */
using UnityEngine;

namespace Evdarel.Utilities
{
    public static class FPSLimiter
    {
        public static void LimitTo(int framesPerSecond)
        {
            UnityEngine.Application.targetFrameRate = framesPerSecond;
        }

        public static void LimitToRefreshRate()
        {
            LimitTo(Screen.currentResolution.refreshRate);
        }
    }
}
