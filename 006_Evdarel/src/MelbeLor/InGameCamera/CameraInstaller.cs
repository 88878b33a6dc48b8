/*
 * Registers the in-game camera objects and settings from the scene in the Zenject container. Two
 * consumers get a loop manager through conditional bindings: GameCameraController and
 * ScreenshakeCamera. Both resolve LateUpdateManager from a binding that must already exist
 * elsewhere in the container.
 */
using Ralvevik.BlindTime.Update.Managers;
using Evdarel.MelbeLor.MenuCamera;
using Evdarel.Data.ScriptableData;
using Evdarel.Screenshakes;
using UnityEngine;
using Zenject;

namespace Evdarel.MelbeLor.InGameCamera
{
    public sealed class CameraInstaller : MonoInstaller
    {
        [SerializeField] private GameCameraController _gameCameraController;
        [SerializeField] private Camera _camera;
        [SerializeField] private CameraData _cameraData;
        [SerializeField] private FloatScriptable _menuCameraDistance;
        [SerializeField] private CameraSettings _standaloneCameraSettings;
        [SerializeField] private CameraSettings _mobileCameraSettings;

        [SerializeField] private ScreenshakeCamera.Settings _screenshakeSettings;

        public override void InstallBindings()
        {
            // Only the standalone settings asset is bound, so any CameraSettings request receives
            // this one.
            Container.BindInstance(_standaloneCameraSettings);
            Container.BindInterfacesAndSelfTo<GameCameraController>().FromInstance(_gameCameraController);

            Container.BindInstance(_cameraData)
                .AsSingle();

            // FromResolve reuses the LateUpdateManager instance already bound in the container
            // instead of creating one. WhenInjectedInto keeps this ILoopManager away from other
            // consumers.
            Container.Bind<ILoopManager>()
                .To<LateUpdateManager>()
                .FromResolve()
                .WhenInjectedInto<GameCameraController>();

            Container.Bind<Camera>()
                .FromInstance(_camera)
                .AsSingle();

            // The menu distance asset goes only to ZoomInOutCameraBehaviour, so other
            // FloatScriptable requests don't receive it.
            Container.BindInstance(_menuCameraDistance)
                .WhenInjectedInto<ZoomInOutCameraBehaviour>();

            Container.BindInstance(_screenshakeSettings);
            Container.Bind<ILoopManager>()
                .To<LateUpdateManager>()
                .FromResolve()
                .WhenInjectedInto<ScreenshakeCamera>();

            // NonLazy creates the screenshake camera during install even if nothing requests it.
            Container.BindInterfacesAndSelfTo<ScreenshakeCamera>().AsSingle().NonLazy();
        }
    }
}
