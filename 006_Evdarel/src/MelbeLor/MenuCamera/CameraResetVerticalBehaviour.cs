/*
 * Levels the camera each time a named menu window finishes its enter transition. If the rig's view
 * direction has any vertical part, the camera controller turns it to the horizontal direction over
 * _resetTime. The window is found once by _menuId during injection.
 */
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.BlindUtilities.Science;
using Evdarel.UiSystem.BaseTypes;
using UnityEngine;
using Zenject;

namespace Evdarel.MelbeLor.MenuCamera
{
    public sealed class CameraResetVerticalBehaviour : MonoBehaviour
    {
        [SerializeField] private float _resetTime;
        [SerializeField] private string _menuId;

        private CameraData _cameraData;
        private IWindowController _window;
        private ICameraController _cameraController;

        [Inject]
        private void Init(IWindowVisibilityManager windowManager, CameraData cameraData,
            ICameraController cameraController)
        {
            _cameraData = cameraData.AssertNotNull();
            _cameraController = cameraController.AssertNotNull();
            // The lookup runs inside Init, so _menuId must already be serialized when injection
            // happens.
            _window = windowManager.GetWindow(_menuId);
        }

        private void Start() => _window.NotifyEnterTransitionFinished += OnEnterWindow;

        private void OnDestroy() => _window.NotifyEnterTransitionFinished -= OnEnterWindow;

        private void OnEnterWindow(IUiController controller)
        {
            // Example: rig forward (0, 0.6, -0.8) gives forward (0, -0.6, 0.8) and verticalLook
            // (0, 0, 0.8). The y component is dropped and the vector is not normalized.
            var forward = -_cameraData.RigTransform.forward;
            var verticalLook = new Vector3(forward.x, 0, forward.z);
            // The difference is just the vertical part, here (0, -0.6, 0) with sqrMagnitude 0.36,
            // so LookAt runs. A level rig gives about 0 and is left alone.
            if (!(forward - verticalLook).sqrMagnitude.ApproximatelyZero())
            {
                _cameraController.LookAt(verticalLook, _resetTime);
            }
        }
    }
}
