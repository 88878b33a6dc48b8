/*
 * Anything moving along an Easing trajectory exposes it here.
 */
using Evdarel.Easings;

namespace Evdarel.Rockets
{
    public interface ITrajectoryFollower
    {
        Easing Trajectory { get; }
    }
}
