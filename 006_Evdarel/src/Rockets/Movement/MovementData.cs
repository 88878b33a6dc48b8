using UnityEngine;

namespace Evdarel.Rockets.Movement
{
    /// <summary>
    /// Where a weapon should be this frame: the sampled pose and how far along its path it is.
    /// </summary>
    public readonly struct MovementData
    {
        public MovementData(Vector3 targetPosition, Quaternion lookRotation, float movementProgress)
        {
            TargetPosition = targetPosition;
            LookRotation = lookRotation;
            MovementProgress = movementProgress;
        }

        public Vector3 TargetPosition { get; }
        public Quaternion LookRotation { get; }
        public float MovementProgress { get; }
    }
}
