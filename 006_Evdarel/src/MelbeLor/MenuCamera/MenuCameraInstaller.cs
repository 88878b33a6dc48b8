/*
 * Registers the menu scene's camera objects in the Zenject container. ICameraController resolves
 * to the single CameraBehaviour placed in the scene, so every menu camera behaviour drives that
 * same controller. The camera distance asset is injected only into the two types that use it.
 */
using Evdarel.Data.ScriptableData;
using UnityEngine;
using Zenject;

namespace Evdarel.MelbeLor.MenuCamera
{
    public class MenuCameraInstaller : MonoInstaller
    {
        [SerializeField] private SuperpowerSelectionCamera _superpowerCamera;
        [SerializeField] private Camera _menuCamera;
        [SerializeField] private CameraBehaviour _cameraBehaviour;
        [SerializeField] private CameraData _cameraData;

        [SerializeField] private FloatScriptable _cameraDistanceScriptable;

        public override void InstallBindings()
        {
            Container.BindInstance(_superpowerCamera)
                .AsSingle();

            Container.BindInstance(_menuCamera)
                .AsSingle();

            Container.Bind<ICameraController>()
                .To<CameraBehaviour>()
                .FromInstance(_cameraBehaviour)
                .AsSingle();

            Container.BindInstance(_cameraData)
                .AsSingle();

            
            // The distance asset goes only into CreditsCamera and CameraZoomBehavior, so other
            // FloatScriptable consumers in this container don't receive it.
            Container.BindInstance(_cameraDistanceScriptable)
               .WhenInjectedInto(new[] {typeof(CreditsCamera), typeof(CameraZoomBehavior)});
        }
    }
}
