/*
 * Zooms the game camera out when a chosen window finishes opening, and restores it when the game
 * window opens again. The two enter-transition handlers swap subscriptions, so only one of them is
 * armed at a time. While zoomed out, player camera control is off. It is turned back on by a
 * coroutine after the return animation's duration.
 */
using System.Collections;
using Ralvevik.BlindTime.Coroutines;
using UnityEngine;
using Evdarel.MelbeLor.MenuCamera;
using Evdarel.Data.ScriptableData;
using Evdarel.UiSystem.BaseTypes;
using Evdarel.UiImplementation.Windows;
using Zenject;
using static Ralvevik.BlindUtilities.DebugUtilities.BlindAssertions;

namespace Evdarel.MelbeLor.InGameCamera {
    public class ZoomInOutCameraBehaviour : MonoBehaviour {
        [SerializeField] 
        private float _zoomOutTime;
        
        [SerializeField] 
        private string _windowId;
        
        [SerializeField] 
        private float _additionalDistance;
        
        private GameWindow _gameWindow;
        private IWindowController _window;
        private GameCameraController _cameraController;
        /// <summary>
        /// This is the camera distance saved when the window opened, taken as a positive number
        /// from the negated local z.
        /// </summary>
        private float _previousCameraZoom;
        private ICoroutineDispatcher _coroutineDispatcher;
        private Transform _cameraTransform;
        private FloatScriptable _menuCameraDistance;
        /// <summary>
        /// Stores the id of the pending re-enable coroutine, so that it can be stopped if a new one
        /// starts or the object is destroyed.
        /// </summary>
        private long _coroutineId;
        
        [Inject]
        private void Init(GameWindow gameWindow, GameCameraController cameraController,
            CameraData gameCamera,ICoroutineDispatcher coroutineDispatcher,IWindowVisibilityManager uiManager,FloatScriptable menuCameraDistance) {
            _menuCameraDistance = AssertNotNull(menuCameraDistance);
            _gameWindow = AssertNotNull(gameWindow);
            // The window is looked up by the serialized id, and the result is not asserted
            // non-null.
            _window = uiManager.GetWindow(_windowId);
            _cameraController = AssertNotNull(cameraController);
            _cameraTransform = AssertNotNull(gameCamera.CameraTransform);
            _coroutineDispatcher = AssertNotNull(coroutineDispatcher);
        }

        private void Start() {
            _window.NotifyEnterTransitionFinished += OnWindowEnter;
        }
        
        private void OnWindowEnter(IUiController controller) {
            // The distance is saved before zooming out, so that OnGameWindowEnter can return to
            // it.
            _previousCameraZoom = -_cameraTransform.localPosition.z;
            _cameraController.SetControlEnabled(false);
            // The target distance is the menu camera distance plus _additionalDistance, reached
            // over _zoomOutTime.
            _cameraController.SetZoomAndLook(-_cameraTransform.forward, _menuCameraDistance.Float + _additionalDistance, _zoomOutTime);
            // This handler unsubscribes itself and arms the game-window handler, so repeated
            // window enters don't overwrite the saved zoom.
            _window.NotifyEnterTransitionFinished -= OnWindowEnter;
            _gameWindow.NotifyEnterTransitionFinished += OnGameWindowEnter;
        }

        private void OnGameWindowEnter(IUiController controller) {
            _window.NotifyEnterTransitionFinished += OnWindowEnter;
            _gameWindow.NotifyEnterTransitionFinished -= OnGameWindowEnter;
            _cameraController.SetZoomAndLook(-_cameraTransform.forward, _previousCameraZoom, _zoomOutTime);
            // Any earlier re-enable coroutine is stopped, so that control can't come back before
            // the current animation ends.
            _coroutineDispatcher.Stop(_coroutineId);
            _coroutineId = _coroutineDispatcher.Run(EnableControlAfterAnimation());
        }

        private IEnumerator EnableControlAfterAnimation() {
            // The wait matches the zoom animation length, so control returns once the camera
            // reaches the saved distance.
            yield return new WaitForSeconds(_zoomOutTime);
            _cameraController.SetControlEnabled(true);
        }

        /// <summary>
        /// Removes both handlers, since only one is subscribed at a time, and stops any pending
        /// coroutine.
        /// </summary>
        private void OnDestroy() {
            _coroutineDispatcher.Stop(_coroutineId);
            _gameWindow.NotifyEnterTransitionFinished -= OnGameWindowEnter;
            _window.NotifyEnterTransitionFinished -= OnWindowEnter;
        }
    }
}
