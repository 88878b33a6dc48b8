/*
 * Event carrying a bool for system pause changes.
 */
using System;

namespace Evdarel.Game
{
    public interface ISystemPauseTracker
    {
        event Action<bool> OnSystemPause;
    }
}
