/*
 * Places a solar laser at each movement step's target position and rotation while spinning its
 * view around its local up axis.
 */
using Evdarel.Data.ScriptableData;
using Evdarel.Rockets.Movement;
using UnityEngine;

namespace Evdarel.Superweapons.SolarLaser
{
    public sealed class SolarLaserMovement : MonoBehaviour, IWeaponMovement
    {
        [SerializeField]
        private FloatScriptable _rotationSpeed;
        [SerializeField]
        private Transform _viewTransform;
        private Quaternion _originalRotation;

        /// <inheritdoc />
        public void MoveTo(Transform moveTransform, MovementData data, float deltaTime)
        {
            // Transform.Rotate takes degrees in local space by default, so the rotation speed is
            // in degrees per second.
            _viewTransform.Rotate(Vector3.up, _rotationSpeed.Float * deltaTime);
            moveTransform.SetPositionAndRotation(data.TargetPosition, data.LookRotation);
        }

        private void OnDisable()
        {
            // Restoring the rotation recorded in Awake undoes the accumulated spin when the object
            // is disabled.
            _viewTransform.localRotation = _originalRotation;
        }

        private void Awake()
        {
            _originalRotation = _viewTransform.localRotation;
        }
    }
}
