/*
 * Position and Rotation are write-only setters on the transform. FollowTarget snaps the effect to
 * the target at once and then again every LateUpdate, after that frame's Update movement.
 */
using UnityEngine;

namespace Evdarel.VisualEffects.VFX
{
    /// <summary>
    /// A spawned visual effect; with a follow target it copies that target's pose every frame.
    /// </summary>
    public class VFXUnit : MonoBehaviour
    {
        private Transform _followTarget;

        public Vector3 Position
        {
            set => transform.position = value;
        }

        public Quaternion Rotation
        {
            set => transform.rotation = value;
        }

        public Transform FollowTarget
        {
            set
            {
                _followTarget = value;
                // Snaps straight away, so the effect does not show at its old pose until the next
                // LateUpdate.
                Follow();
            }
        }

        private void LateUpdate()
        {
            Follow();
        }

        private void Follow()
        {
            // Unity's null check is also true for a destroyed target, so following stops and the
            // effect stays where it was.
            if (_followTarget != null)
            {
                transform.SetPositionAndRotation(_followTarget.position, _followTarget.rotation);
            }
        }
    }
}
