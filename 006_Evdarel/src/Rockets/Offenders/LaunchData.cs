/*
 * Immutable bundle of everything OffensiveRocketLauncher.Launch needs to start an offender. The
 * two constructors differ only in the trajectory direction. Launch uses the length of Actions to
 * choose between building one action and building a composite one. TrajectoryDirection is only
 * read when the offender's trajectory type is Directional.
 */
using Evdarel.GameActions;
using UnityEngine;

namespace Evdarel.Rockets.Offenders
{
    public readonly struct LaunchData
    {
        public readonly Vector3 Start;
        public readonly Vector3 Destination;
        public readonly Vector3 TrajectoryDirection;
        public readonly int SuperpowerId;
        public readonly OffenderData OffenderData;
        public readonly GameActionState CrashState;
        public readonly GameActionInitializationData[] Actions;
        public readonly int Level;

        public LaunchData(Vector3 start, Vector3 destination, int superpowerId, OffenderData offenderData, GameActionState crashState, GameActionInitializationData[] actions, int level = 0)
        {
            Start = start;
            Destination = destination;
            // The shorter constructor leaves the direction at zero, so it is meant for
            // non-directional trajectories.
            TrajectoryDirection = Vector3.zero;
            SuperpowerId = superpowerId;
            OffenderData = offenderData;
            CrashState = crashState;
            Actions = actions;
            Level = level;
        }

        public LaunchData(Vector3 start, Vector3 destination, Vector3 trajectoryDirection, int superpowerId, OffenderData offenderData, GameActionState crashState, GameActionInitializationData[] actions, int level = 0)
        {
            Start = start;
            Destination = destination;
            TrajectoryDirection = trajectoryDirection;
            SuperpowerId = superpowerId;
            OffenderData = offenderData;
            CrashState = crashState;
            Actions = actions;
            Level = level;
        }
    }
}
