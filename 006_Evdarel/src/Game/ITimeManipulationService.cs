/*
 * Speeds up, slows down or resets game time, and reports whether fast-forward is on.
 */
using Ralvevik.MVRP.Attributes;
using Ralvevik.MVRP.Model;
using Evdarel.GameActions;
using Evdarel.Players;
using Evdarel.Rockets.Offenders;

namespace Evdarel.Game
{
    public interface ITimeManipulationService
    {
        bool IsFastForwarded { get; }
        
        void FastForward();
        void SlowDown();
        void Reset();
    }
}
