/*
 * Advances a transform by delta time using movement data.
 */
using UnityEngine;

namespace Evdarel.Rockets.Movement
{
    public interface IWeaponMovement
    {
        void MoveTo(Transform moveTransform, MovementData data, float deltaTime);
    }
}
