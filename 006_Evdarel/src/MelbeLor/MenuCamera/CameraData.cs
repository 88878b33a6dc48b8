/*
 * Holds the transforms the menu camera uses, all assigned in the inspector: the rig that is
 * rotated, the camera that moves along its local z, and a shake transform, exposed read-only.
 */
using UnityEngine;

namespace Evdarel.MelbeLor.MenuCamera
{
    public class CameraData : MonoBehaviour
    {
        [SerializeField]
        private Transform _rigTransform;

        [SerializeField]
        private Transform _cameraTransform;

        [SerializeField]
        private Transform _cameraShake;

        public Transform CameraShake => _cameraShake;

        public Transform CameraTransform => _cameraTransform;

        public Transform RigTransform => _rigTransform;
    }
}
