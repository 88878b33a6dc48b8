/*
 * Configures the Zenject bindings for nations, countries and globe visuals. It installs the
 * generated nation bindings, then the controllers, scene objects, pools and painters, and the
 * inspector-assigned settings and prefabs each painter or renderer consumes.
 */
using Evdarel.Countries;
using Evdarel.Countries.DamageSystem;
using Evdarel.Diplomacy;
using Evdarel.Globe;
using Evdarel.Nations.Generated;
using Evdarel.Rockets;
using Evdarel.Serialization;
using Evdarel.Superpowers;
using Evdarel.VisualEffects.GlobeEffects;
using UnityEngine;
using Zenject;

namespace Evdarel.Nations
{
    public sealed class NationsInstaller: MonoInstaller
    {
        [SerializeField] NationView _arsenalView;

        [SerializeField] CountryMaterialsCollection _countryMaterials;

        [SerializeField] FogOfWarPainter.Settings _fogOfWarSettings;
        [SerializeField] GlobePainter.Settings _globePainterSettings;
        [SerializeField] CharredEarthPainter.Settings _charredPainterSettings;

        [SerializeField] GlobeLineRenderer.Settings _globeLineRendererSettings;

        [SerializeField] LineRenderer _diplomacyLinePrefab;

        [SerializeField] BrushSet _brushSet;

        [SerializeField] SpriteRenderer _superpowerEmblemPrefab;

        public override void InstallBindings()
        {
            // Brings in the nation factory, presenter factory and storage that the controllers
            // below depend on.
            NationInstallerBase.Install(Container);

            Container.BindInterfacesAndSelfTo<PointMeshCountDamageDealer>().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<CountryController>().AsSingle().NonLazy();
            // NonLazy builds these at container startup. NationsController's constructor
            // subscribes to nation storage events, so it listens even if nothing requests it.
            Container.BindInterfacesAndSelfTo<NationsController>().AsSingle().NonLazy();

            // Both are found in the loaded scene during installation, so the scene must contain a
            // GlobeInfo and a DamagePointMeshContainer.
            Container.BindInterfacesAndSelfTo<GlobeInfo>().FromInstance(FindObjectOfType<GlobeInfo>()).AsSingle();
            Container.BindInterfacesAndSelfTo<IDamagePointMesh>().FromInstance(FindObjectOfType<DamagePointMeshContainer>().DamagePointMesh).AsSingle();

            // Three arsenal views are instantiated up front from the prefab and handed out by
            // NationView.Pool.
            Container.BindMemoryPool<NationView, NationView.Pool>()
                .WithInitialSize(3)
                .FromComponentInNewPrefab(_arsenalView);

            Container.BindInstance(_countryMaterials).AsSingle();
            // CountryInfo gets the TileView and MeshFilter from components on its own GameObject.
            Container.Bind<TileView>().FromComponentSibling().WhenInjectedInto<CountryInfo>();
            Container.Bind<MeshFilter>().FromComponentSibling().WhenInjectedInto<CountryInfo>();

            Container.BindInstance(_fogOfWarSettings);
            Container.BindInterfacesAndSelfTo<FogOfWarPainter>().AsSingle().NonLazy();

            Container.BindInstance(_globePainterSettings);
            Container.BindInterfacesAndSelfTo<GlobePainter>().AsSingle().NonLazy();
            
            Container.BindInstance(_charredPainterSettings);
            Container.BindInterfacesAndSelfTo<CharredEarthPainter>().AsSingle().NonLazy();

            Container.BindInstance(_brushSet);
            Container.BindInterfacesAndSelfTo<BrushProvider>().AsSingle().NonLazy();

            Container.BindInterfacesAndSelfTo<ImpactPainter>().AsSingle().NonLazy();

            Container.BindInterfacesAndSelfTo<FirstStrikeViewService>().AsSingle().NonLazy();

            // This line-renderer pool is visible only to DiplomacyLineRenderer, so other
            // LineRenderer requests do not resolve to it.
            Container.BindMemoryPool<LineRenderer, MonoMemoryPool<LineRenderer>>()
                .WithInitialSize(3)
                .FromComponentInNewPrefab(_diplomacyLinePrefab).WhenInjectedInto<DiplomacyLineRenderer>();
            Container.BindInterfacesAndSelfTo<DiplomacyLineRenderer>().AsSingle();

            Container.BindInstance(_globeLineRendererSettings);
            Container.BindInterfacesAndSelfTo<GlobeLineRenderer>().AsSingle();

            // The emblem prefab is injected only into SuperpowerReactivePresenter.
            Container.BindInstance(_superpowerEmblemPrefab).WhenInjectedInto<SuperpowerReactivePresenter>();

            // Registers the factory used to serialize nation properties.
            Container.BindPropertySerializationFactory<NationPropertySerializationFactory, INation>();
        }
    }
}
