/*
 * Immutable set of per-weapon defender parameters: weapon type, trajectory kind, defense range,
 * reaction times and rocket damage, all fixed at construction.
 */
using Evdarel.Trajectories;

namespace Evdarel.Rockets.Defenders {
  public sealed class DefenderData : IRocketData {
    public DefenderData(
        WeaponType type, TrajectoryType trajectory, float defenseRange, float[] reactionTime
      , float rocketDamage
    ) {
      Type = type;
      Trajectory = trajectory;
      DefenseRange = defenseRange;
      // Stores the caller's array itself, so later changes to it show through here.
      ReactionTime = reactionTime;
      RocketDamage = rocketDamage;
    }

    public WeaponType Type { get; }

    public TrajectoryType Trajectory { get; }

    public float DefenseRange { get; }

    public float[] ReactionTime { get; }

    public float RocketDamage { get; }
  }
}
