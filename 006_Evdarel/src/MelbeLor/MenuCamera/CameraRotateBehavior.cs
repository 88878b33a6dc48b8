/*
 * Spins the camera rig at a constant Euler-angle velocity while a named menu window is shown. When
 * the window finishes entering, the component subscribes to the injected loop manager, which then
 * calls OnUpdate each tick. Exiting the window or destroying the component unsubscribes it. The
 * window is looked up in Start, after injection, so the window events exist only from Start
 * onward.
 */
using Ralvevik.BlindTime.Update.Listeners;
using Ralvevik.BlindTime.Update.Managers;
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.UiSystem.BaseTypes;
using UnityEngine;
using Zenject;

namespace Evdarel.MelbeLor.MenuCamera
{
    public class CameraRotateBehavior : MonoBehaviour, IUpdateable
    {
        /// <summary>
        /// Fixed priority 0 for ordering inside the loop manager.
        /// </summary>
        public int UpdatePriority => 0;

        [SerializeField] private Vector3 _rotationVelocity;
        [SerializeField] private string _menuId;

        private CameraData _cameraData;
        private ILoopManager _loopManager;
        private IWindowController _window;
        private IWindowVisibilityManager _windowManager;
        private ICameraController _cameraController;

        [Inject]
        private void Init(IWindowVisibilityManager windowManager, ILoopManager loopManager, CameraData cameraData,
            ICameraController cameraController)
        {
            _windowManager = windowManager.AssertNotNull();
            _loopManager = loopManager.AssertNotNull();
            _cameraData = cameraData.AssertNotNull();
            _cameraController = cameraController.AssertNotNull();
        }

        private void Start()
        {
            _window = _windowManager.GetWindow(_menuId);
            _window.NotifyEnterTransitionFinished += OnEnterWindow;
            _window.NotifyExitTransitionFinished += OnExitWindow;
        }

        private void OnDestroy()
        {
            // Unsubscribing here also covers destruction while the window is still open.
            _loopManager?.Unsubscribe(this);
            _window.NotifyEnterTransitionFinished -= OnEnterWindow;
            _window.NotifyExitTransitionFinished -= OnExitWindow;
        }

        private void OnEnterWindow(IUiController controller) =>
            _loopManager.Subscribe(this);

        private void OnExitWindow(IUiController controller) => _loopManager.Unsubscribe(this);

        /// <summary>
        /// Example: velocity (0, 10, 0) with deltaTime 0.02 adds 0.2 degrees about local y per
        /// tick, which is 10 degrees per second.
        /// </summary>
        public void OnUpdate(float deltaTime) =>
            _cameraData.RigTransform.localEulerAngles += _rotationVelocity * deltaTime;
    }
}
