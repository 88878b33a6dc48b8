/*
 * Drives the menu camera through two transforms: rotating the rig sets the look direction, and
 * moving the camera along its local z sets the distance. Look and zoom animations run as separate
 * coroutines on the injected dispatcher. Each is tracked by its handle, so a new request of the
 * same kind stops the one that is running. Init must be called by injection before any other call.
 */
using System.Collections;
using Ralvevik.BlindTime.Coroutines;
using Ralvevik.BlindUtilities.DebugUtilities;
using JetBrains.Annotations;
using UnityEngine;
using Zenject;

namespace Evdarel.MelbeLor.MenuCamera
{
    public class CameraBehaviour : MonoBehaviour, ICameraController
    {
        protected CameraData CameraData;

        private ICoroutineDispatcher _coroutineDispatcher;

        /// <summary>
        /// Coroutine handles: -1 marks a finished animation and 0 one never started; LookAt and
        /// Zoom stop a handle only when it is positive.
        /// </summary>
        private long _lookCoroutine;
        private long _zoomCoroutine;

        [Inject]
        [UsedImplicitly]
        private void Init(ICoroutineDispatcher coroutineDispatcher, CameraData cameraData)
        {
            _coroutineDispatcher = coroutineDispatcher.AssertNotNull();
            CameraData = cameraData.AssertNotNull();
        }
        
        public void LookAt(Vector3 lookAt, float time)
        {
            if (_lookCoroutine > 0)
            {
                _coroutineDispatcher.Stop(_lookCoroutine);
            }

            _lookCoroutine = _coroutineDispatcher.Run(LookCoroutine(lookAt, time));
        }

        public void Zoom(float height, float time)
        {
            if (_zoomCoroutine > 0)
            {
                _coroutineDispatcher.Stop(_zoomCoroutine);
            }

            _zoomCoroutine = _coroutineDispatcher.Run(ZoomCoroutine(height, time));
        }

        public void SetZoomAndLook(Vector3 lookAt, float height, float time)
        {
            LookAt(lookAt, time);
            Zoom(height, time);
        }

        public void SetZoomAndLookNoAnimation(Vector3 position)
        {
            // The rig faces away from the position, so a camera at negative local z lands on that
            // position relative to the rig; for example, (0,0,10) turns the rig toward -z, puts
            // the camera at z -10, and so places it at (0,0,10).
            CameraData.RigTransform.localRotation = Quaternion.LookRotation(-position.normalized);

            var cameraLocalPosition = CameraData.CameraTransform.localPosition;
            cameraLocalPosition.z = -position.magnitude;

            CameraData.CameraTransform.localPosition = cameraLocalPosition;
        }

        private IEnumerator LookCoroutine(Vector3 lookAt, float time)
        {
            Quaternion initialRotation = CameraData.RigTransform.localRotation;
            Quaternion targetRotation = Quaternion.LookRotation(-lookAt);

            yield return ExecuteActionOverTime(
                t => CameraData.RigTransform.localRotation = Quaternion.Slerp(initialRotation, targetRotation, t), time);

            // Reset after finishing, so later calls do not stop a coroutine that has already
            // ended.
            _lookCoroutine = -1;
        }

        private IEnumerator ZoomCoroutine(float height, float time)
        {
            Vector3 currentPosition = CameraData.CameraTransform.localPosition;
            var initialZPosition = currentPosition.z;
            var targetZPosition = -height;

            yield return ExecuteActionOverTime(
                t =>
                {
                    // SmoothStep eases in and out, so the zoom does not move at a constant speed.
                    currentPosition.z = Mathf.SmoothStep(initialZPosition, targetZPosition, t);
                    CameraData.CameraTransform.localPosition = currentPosition;
                }, time);

            _zoomCoroutine = -1;
        }

        private IEnumerator ExecuteActionOverTime(System.Action<float> action, float time)
        {
            // The fraction passed to the action runs from 0 toward 1 in frame-time steps, and the
            // final action(1f) lands exactly on the target; if time is 0 or less, only that final
            // step runs.
            for (float currentTime = 0; currentTime < time; currentTime += Time.deltaTime)
            {
                action(currentTime / time);
                yield return null;
            }

            action(1f);
        }
        
        protected virtual void OnDestroy()
        {
            if (_coroutineDispatcher != null)
            {
                // Both handles are stopped on destroy, so no coroutine keeps writing to this
                // object's transforms.
                _coroutineDispatcher.Stop(_lookCoroutine);
                _coroutineDispatcher.Stop(_zoomCoroutine);
            }
        }
    }
}
