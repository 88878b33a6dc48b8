/*
 * Exposes one SAM launcher to the dome view. It gives the world position of the launcher's shoot
 * origin, forwards enable and disable calls to its animator, and turns the launcher toward a
 * target.
 */
using Ralvevik.BlindUtilities.DebugUtilities;
using UnityEngine;
using Zenject;

namespace Evdarel.Superweapons.IronDome
{
    public sealed class SamView : MonoBehaviour
    {
        [SerializeField]
        private Transform _shootOrigin;

        private SamAnimator _animator;
        public Vector3 ShootOrigin => _shootOrigin.position;

        [Inject]
        private void Init(SamAnimator animator)
        {
            _animator = animator.AssertNotNull();
        }

        public void PlayEnableAnimation()
        {
            _animator.PlayEnableAnimation();
        }

        public void PlayDisableAnimation()
        {
            _animator.PlayDisableAnimation();
        }

        public void TargetAt(Vector3 targetPosition)
        {
            var upAxis = transform.up;
            var origin = transform.position;
            var upPlane = new Plane(upAxis, origin);
            var pointInPlane = upPlane.ClosestPointOnPlane(targetPosition);
            // The target is first projected onto the plane through the SAM that is perpendicular
            // to its up axis, so the SAM turns only around that axis. For example, a target 10
            // units up and 5 units forward is aimed at as the point 5 units forward.
            transform.rotation = Quaternion.LookRotation(pointInPlane - origin, upAxis);
        }
    }
}
