/*
 * Shows one trajectory described by an easing, and hides shown trajectories.
 */
using Evdarel.Easings;

namespace Evdarel.Trajectories
{
    public interface ITrajectoryRenderer
    {
        void ShowTrajectory(Easing trajectoryEasing);
        void HideTrajectories();
    }
}
