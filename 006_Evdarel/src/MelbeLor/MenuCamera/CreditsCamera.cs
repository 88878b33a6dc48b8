/*
 * Moves the menu camera for the credits window. When the window finishes entering, the camera
 * zooms to _zoomDistance and the rig slides sideways from the position captured at injection.
 * After the slide, the rig is reparented under a pivot at the world origin, which OnUpdate spins
 * about y. When the window finishes exiting, the camera zooms back to the menu distance and the
 * rig slides back, then its old parent is restored and the spin stops. _routineId holds the single
 * running slide, and each handler stops the previous slide before starting its own, so an
 * interrupted move picks up from the rig's current position.
 */
using System.Collections;
using Ralvevik.BlindTime.Coroutines;
using Ralvevik.BlindTime.Update.Listeners;
using Ralvevik.BlindTime.Update.Managers;
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.Data.ScriptableData;
using Evdarel.UiImplementation.Windows.Credits;
using Evdarel.UiSystem.BaseTypes;
using UnityEngine;
using Zenject;

namespace Evdarel.MelbeLor.MenuCamera
{
    public class CreditsCamera : MonoBehaviour, IUpdateable
    {
        public int UpdatePriority => 0;

        [SerializeField] private float _sideDistance;
        [SerializeField] private float _zoomDistance;
        [SerializeField] private float _zoomTime;
        [SerializeField] private float _rotateSpeed;


        private ICameraController _cameraController;
        private CreditsWindow _creditsWindow;
        private CameraData _cameraData;
        private ICoroutineDispatcher _coroutineDispatcher;
        /// <summary>
        /// Id returned by the dispatcher for the current slide coroutine. Each new run and
        /// OnDestroy stop this id first.
        /// </summary>
        private long _routineId;
        /// <summary>
        /// Captured once at injection, so both slide targets are relative to where the rig was
        /// then, not where it is now.
        /// </summary>
        private Vector3 _originalPosition;

        private FloatScriptable _menuCameraDistance;

        private Transform _rotateTransform;
        private ILoopManager _loopManager;
        private Transform _originalCameraParent;

        [Inject]
        private void Init(CreditsWindow creditsWindow, ICameraController cameraController, CameraData cameraData,
            ICoroutineDispatcher coroutineDispatcher,
            FloatScriptable cameraDistance,
            ILoopManager loopManager
        )
        {
            _menuCameraDistance =
                cameraDistance.AssertNotNull();

            _creditsWindow = creditsWindow.AssertNotNull();

            _creditsWindow.NotifyEnterTransitionFinished += OnEnter;
            _creditsWindow.NotifyExitTransitionFinished += OnExit;

            _cameraController = cameraController.AssertNotNull();
            _cameraData = cameraData.AssertNotNull();
            _coroutineDispatcher =
                coroutineDispatcher.AssertNotNull();

            _originalPosition = _cameraData.RigTransform.position;

            _loopManager = loopManager;
        }

        private void OnExit(IUiController controller)
        {
            _coroutineDispatcher.Stop(_routineId);

            // Keeps the current view direction (reverse of camera forward) and changes only the
            // distance.
            _cameraController.SetZoomAndLook(-_cameraData.CameraTransform.forward, _menuCameraDistance.Float, _zoomTime);
            // StopRotating is passed as the follow-up to the return slide. The rig stays under the
            // spinning pivot until then, so it keeps turning while it slides back.
            _routineId =
                _coroutineDispatcher.Run(SideMovementRoutine(_originalPosition), StopRotating);
        }

        private void OnEnter(IUiController controller)
        {
            _coroutineDispatcher.Stop(_routineId);

            _cameraController.SetZoomAndLook(-_cameraData.CameraTransform.forward, _zoomDistance, _zoomTime);
            // Example: original (0,0,0), rig right (1,0,0) and _sideDistance 3 give a target of
            // (-3,0,0), to the rig's left.
            _routineId =
                _coroutineDispatcher.Run(
                    SideMovementRoutine(_originalPosition - _cameraData.RigTransform.right * _sideDistance),
                    StartRotating);
        }

        /// <summary>
        /// Linearly interpolates the rig's world position toward `to` over _zoomTime, the same
        /// duration as the zoom. Example: _zoomTime 2 with frames of 0.5 s gives t = 0.25, 0.5,
        /// 0.75, 1. With _zoomTime 0 the loop is skipped and the final assignment snaps the rig
        /// into place.
        /// </summary>
        private IEnumerator SideMovementRoutine(Vector3 to)
        {
            var timeElapsed = 0f;
            // The start point is sampled when the routine starts, so an interrupted slide
            // continues from wherever the rig stopped.
            var from = _cameraData.RigTransform.position;
            while (timeElapsed < _zoomTime)
            {
                timeElapsed += Time.deltaTime;
                _cameraData.RigTransform.position = Vector3.Lerp(from, to, timeElapsed / _zoomTime);
                yield return null;
            }

            _cameraData.RigTransform.position = to;
        }

        /// <summary>
        /// _rotateSpeed is in degrees per second, turning the pivot in the negative y direction.
        /// Example: speed 30 with deltaTime 0.1 subtracts 3 degrees.
        /// </summary>
        public void OnUpdate(float deltaTime) =>
            _rotateTransform.localEulerAngles -= deltaTime * _rotateSpeed * Vector3.up;

        private void StartRotating(long id)
        {
            // The pivot is created once at the world origin and reused on later entries, so the
            // rig orbits the origin.
            if (_rotateTransform == null)
            {
                _rotateTransform = new GameObject("Credits Rotate").transform;
                _rotateTransform.position = Vector3.zero;
            }

            // Assigning Transform.parent keeps the rig's world position, so reparenting doesn't
            // make the camera jump.
            _originalCameraParent = _cameraData.RigTransform.parent;
            _cameraData.RigTransform.parent = _rotateTransform;
            _loopManager.Subscribe(this);
        }

        private void StopRotating(long id)
        {
            _cameraData.RigTransform.parent = _originalCameraParent;
            _loopManager.Unsubscribe(this);
        }

        /// <summary>
        /// Undoes everything the component set up. It removes the window handlers, stops the slide
        /// and the spin, and restores the rig's parent only if the rig still exists and is still
        /// under the pivot. Then it destroys the pivot object.
        /// </summary>
        private void OnDestroy()
        {
            _creditsWindow.NotifyEnterTransitionFinished -= OnEnter;
            _creditsWindow.NotifyExitTransitionFinished -= OnExit;

            _coroutineDispatcher.Stop(_routineId);
            _loopManager.Unsubscribe(this);

            if (_rotateTransform != null)
            {
                if (_cameraData.RigTransform != null && _cameraData.RigTransform.parent == _rotateTransform)
                    _cameraData.RigTransform.parent = _originalCameraParent;
                Destroy(_rotateTransform.gameObject);
            }
        }
    }
}
