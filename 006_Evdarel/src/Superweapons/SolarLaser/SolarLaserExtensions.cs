/*
 * Computes where the solar laser beam points during its sweep, continuing past the target along
 * the arc from the start.
 */
using UnityEngine;

namespace Evdarel.Superweapons.SolarLaser
{
    public static class SolarLaserExtensions
    {
        public static Vector3 GetAttackPosition(this ISolarLaser laser, float progress)
        {
            // Angle is in degrees, so each Slerp unit past 1 is one start-to-target angle; e.g.
            // angle 40 and AttackLength 10 give 0.25, and progress 1 lands 10 degrees beyond the
            // target.
            float distance = laser.AttackLength / Vector3.Angle(laser.StartPosition, laser.Target);
            return Vector3.SlerpUnclamped(laser.StartPosition, laser.Target, 1 + distance * progress);
        }
    }
}
