/*
 * Names the kinds of trajectory; None is first, so it is the enum's default value.
 */
namespace Evdarel.Trajectories
{
    public enum TrajectoryType
    {
        None,
        OffensiveRocket,
        DefensiveRocket,
        Spherical,
        Straight,
        Plane,
        Directional,
    }
}
