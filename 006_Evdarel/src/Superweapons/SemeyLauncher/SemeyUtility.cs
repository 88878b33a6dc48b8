/*
 * Returns a rotation whose local up points outward from the origin through start, and whose
 * forward points toward target, kept perpendicular to that up.
 */
using UnityEngine;

namespace Evdarel.Superweapons.SemeyLauncher
{
    public static class SemeyUtility
    {
        public static Quaternion FaceTargetWithUpPrimary(Vector3 target, Vector3 start)
        {
            Vector3 upTarget = start.normalized;
            Vector3 forwardTarget = (target - start).normalized;
            return Quaternion.LookRotation(upTarget, -forwardTarget) * 
                   Quaternion.FromToRotation(-Vector3.forward, Vector3.up);
        }
    }
}
