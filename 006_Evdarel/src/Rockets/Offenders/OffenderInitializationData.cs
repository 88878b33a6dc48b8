/*
 * Immutable bundle that OffensiveRocketLauncher.Launch builds from LaunchData together with three
 * derived values: the created game action, the eased trajectory and the forecast damage
 * distribution. OwnerId receives the launching superpower id. The bundle is passed to
 * OffenderFactory along with the weapon's hit points. DamageDistribution later drives
 * GetTargetGraphId.
 */
using System.Collections.Generic;
using Evdarel.Easings;
using Evdarel.GameActions;

namespace Evdarel.Rockets.Offenders
{
    public readonly struct OffenderInitializationData
    {
        public readonly UnityEngine.Vector3 Origin;
        public readonly UnityEngine.Vector3 Destination;
        public readonly Easing Trajectory;
        public readonly IGameAction Action;
        public readonly int OwnerId;
        public readonly OffenderData OffenderData;
        public readonly int Level;
        public readonly GameActionState CrashState;
        public readonly IReadOnlyDictionary<int, int> DamageDistribution;

        public OffenderInitializationData(UnityEngine.Vector3 origin, UnityEngine.Vector3 destination, Easing trajectory, IGameAction action, int ownerId, OffenderData offenderData, int level, GameActionState crashState, IReadOnlyDictionary<int, int> damageDistribution)
        {
            Origin = origin;
            Destination = destination;
            Trajectory = trajectory;
            Action = action;
            OwnerId = ownerId;
            OffenderData = offenderData;
            Level = level;
            CrashState = crashState;
            DamageDistribution = damageDistribution;
        }
    }
}
