/*
 * An event relay lets the presenter reach the clock view without either one referencing the other.
 */
using System;
using JetBrains.Annotations;

namespace Evdarel.UiImplementation.Widgets
{
    public class DoomsdayClockProxy
    {
        public event Action<float> NotifyUpdateClock; 
            
        public void CallUpdateClock(float value)
        {
            // With no subscribers the call does nothing.
            NotifyUpdateClock?.Invoke(value);
        }
    }
}
