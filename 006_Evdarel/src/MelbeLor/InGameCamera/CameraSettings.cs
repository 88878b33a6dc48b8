/*
 * Asset with sensitivity and drag values for camera rotation and zoom, exposed read-only through
 * properties and created from the editor's asset menu.
 */
using UnityEngine;

namespace Evdarel.MelbeLor.InGameCamera
{
    [CreateAssetMenu(fileName = "CameraSettings", menuName = "FS/Camera settings", order = 0)]
    public class CameraSettings : ScriptableObject
    {
        [SerializeField] private float _rotationSensitivity;

        [SerializeField] private float _zoomSensitivity;

        /// <summary>
        /// The Range attribute limits drag to 0..1 only in the inspector. Code that reads it gets
        /// whatever value is stored.
        /// </summary>
        [Range(0f, 1f)] [Tooltip("How much speed camera looses after the player finishes dragging")] [SerializeField]
        private float _rotationDrag;

        [Range(0f, 1f)] [Tooltip("How much speed camera looses after the player finishes zooming")] [SerializeField]
        private float _zoomDrag;

        public float RotationSensitivity => _rotationSensitivity;
        public float ZoomSensitivity => _zoomSensitivity;
        public float RotationDrag => _rotationDrag;
        public float ZoomDrag => _zoomDrag;
    }
}
