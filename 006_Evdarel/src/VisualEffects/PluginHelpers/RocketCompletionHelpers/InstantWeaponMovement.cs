using Evdarel.Rockets.Movement;
using UnityEngine;

namespace Evdarel.VisualEffects.PluginHelpers.RocketCompletionHelpers
{
    /// <summary>
    /// Puts the weapon straight onto each sampled pose, without smoothing.
    /// </summary>
    public sealed class InstantWeaponMovement : IWeaponMovement
    {
        public void MoveTo(Transform moveTransform, MovementData data, float deltaTime)
        {
            moveTransform.SetPositionAndRotation(data.TargetPosition, data.LookRotation);
        }
    }
}
