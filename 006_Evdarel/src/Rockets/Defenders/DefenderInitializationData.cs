/*
 * Read-only bundle of everything needed to create a defender model: launch and interception
 * points, trajectory easing, target, driving action, per-weapon data and level.
 */
using Evdarel.Easings;
using Evdarel.GameActions;
using UnityEngine;

namespace Evdarel.Rockets.Defenders {
  public readonly struct DefenderInitializationData {
    public readonly Vector3 Origin;
    public readonly Vector3 InterceptionPoint;
    public readonly Easing Trajectory;
    public readonly Offenders.IOffender Target;
    public readonly IGameAction Action;
    /// <summary>
    /// DefenderModel saves only this data's weapon type and fetches the rest from the repository
    /// when it reads the model back.
    /// </summary>
    public readonly DefenderData StaticData;
    public readonly int Level;

    public
        DefenderInitializationData(
          Vector3 origin, Vector3 interceptionPoint, Easing trajectory, Offenders.IOffender target
        , IGameAction action, DefenderData staticData, int level
        ) {
      Origin = origin;
      InterceptionPoint = interceptionPoint;
      Trajectory = trajectory;
      Target = target;
      Action = action;
      StaticData = staticData;
      Level = level;
    }
  }
}
