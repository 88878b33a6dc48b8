/*
 * Registers the radial menu's dependencies with Zenject. These are a memory pool that creates
 * RadialUiButton components from new prefab instances, the animation settings and button data
 * array as singletons, the presenter, and the scene's view instance.
 */
using UnityEngine;
using Zenject;

namespace Evdarel.UiImplementation.RadialUi
{
    public class RadialUiInstaller : MonoInstaller
    {
        [SerializeField] private GameObject _radialButtonPrefab;
        [SerializeField] private RadialButtonAnimationData _buttonAnimationData;
        [SerializeField] private RadialUiButtonData[] _radialButtonData;
        [SerializeField] private RadialUiView _radialUi;
        
        public override void InstallBindings()
        {
            Container.BindMemoryPool<RadialUiButton, RadialUiButton.MemoryPool>().FromComponentInNewPrefab(_radialButtonPrefab);
            Container.BindInstance(_buttonAnimationData).AsSingle();
            Container.BindInstance(_radialButtonData).AsSingle();
            // Binding its interfaces exposes the presenter as IRadialMenu, and as IDisposable so
            // the container can dispose it.
            Container.BindInterfacesAndSelfTo<RadialUiPresenter>().AsSingle();
            Container.BindInterfacesAndSelfTo<RadialUiView>().FromInstance(_radialUi).AsSingle();
        }
    }
}
