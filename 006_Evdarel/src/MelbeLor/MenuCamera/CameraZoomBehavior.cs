/*
 * Zooms the camera to the shared menu distance over _zoomTime the first time a named window
 * finishes its enter transition. The handler removes itself after running, so later openings of
 * the window don't zoom again.
 */
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.Data.ScriptableData;
using Evdarel.UiSystem.BaseTypes;
using UnityEngine;
using Zenject;

namespace Evdarel.MelbeLor.MenuCamera
{
    public class CameraZoomBehavior : MonoBehaviour
    {
        [SerializeField] private float _zoomTime;
        [SerializeField] private string _uiWindow;

        private ICameraController _cameraController;
        private IWindowController _window;
        private FloatScriptable _menuCameraDistance;

        [Inject]
        private void Init(ICameraController cameraController, IWindowVisibilityManager windowManager,
            FloatScriptable menuCameraDistance)
        {
            _menuCameraDistance = menuCameraDistance.AssertNotNull();

            _cameraController = cameraController.AssertNotNull();
            _window = windowManager.GetWindow(_uiWindow);
        }

        /// <summary>
        /// Subscribes in Awake and relies on Init having already set _window.
        /// </summary>
        private void Awake() => _window.NotifyEnterTransitionFinished += ZoomCamera;

        private void ZoomCamera(IUiController controller)
        {
            _cameraController.Zoom(_menuCameraDistance.Float, _zoomTime);
            // Removing the handler makes the zoom happen once.
            _window.NotifyEnterTransitionFinished -= ZoomCamera;
        }

        /// <summary>
        /// Removes the handler in case the window never finished entering before destruction.
        /// </summary>
        private void OnDestroy() => _window.NotifyEnterTransitionFinished -= ZoomCamera;
    }
}
