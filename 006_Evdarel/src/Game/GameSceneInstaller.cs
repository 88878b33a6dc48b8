/*
 * Builds the GameScene container. InstallBindings registers the rocket repository first, then the
 * scene's assets, every model's installer and storage, the rocket and trajectory services with
 * their view parts, and the session with its states and end-of-match services. After those come
 * the expansion and construction controllers, the command factories, saving, achievements and the
 * console. Several bindings use WhenInjectedInto so that common types such as Transform,
 * LineRenderer or Animator reach only the class that needs them. Bindings that share an interface,
 * such as ISerializableModelFactory, add to one contract that the container can inject as a list.
 */
using Ralvevik.MVRP.Model;
using Ralvevik.MVRP.Serialization;
using Evdarel.Ability;
using Evdarel.Achievements;
using Evdarel.Bots;
using Evdarel.Cities;
using Evdarel.Cities.Generated;
using Evdarel.Constructions;
using Evdarel.Cooldowns;
using Evdarel.Countries;
using Evdarel.Data.ScriptableData;
using Evdarel.Development;
using Evdarel.Development.Cheats;
using Evdarel.Development.Logging;
using Evdarel.Diplomacy;
using Evdarel.Expanding;
using Evdarel.Expanding.Generated;
using Evdarel.Game.Ending;
using Evdarel.Game.Generated;
using Evdarel.Game.Pause;
using Evdarel.Game.PlayTime.Generated;
using Evdarel.Game.Session;
using Evdarel.Game.Session.Generated;
using Evdarel.Game.State;
using Evdarel.GameActions;
using Evdarel.Globe;
using Evdarel.Nations;
using Evdarel.Players;
using Evdarel.Research;
using Evdarel.Rockets;
using Evdarel.Rockets.AreaOfEffect;
using Evdarel.Rockets.Data;
using Evdarel.Rockets.Defenders;
using Evdarel.Rockets.Defenders.Generated;
using Evdarel.Rockets.Movement;
using Evdarel.Rockets.Offenders;
using Evdarel.Rockets.View;
using Evdarel.Rockets.ViewZombies;
using Evdarel.Rockets.VisualOverrides;
using Evdarel.Serialization;
using Evdarel.SpatialTargetActions.Generated;
using Evdarel.Superpowers;
using Evdarel.Superweapons;
using Evdarel.Superweapons.SolarLaser;
using Evdarel.Superweapons.Trident;
using Evdarel.Trajectories;
using Evdarel.Tutorial;
using Evdarel.Utilities;
using Evdarel.VisualEffects.Utilities;
using UnityEngine;
using Zenject;

namespace Evdarel.Game
{
    /// <summary>
    /// The GameScene's root bindings: the gameplay installers, the models' storages, the session and
    /// its states, the rocket, construction and expansion services, the end of the match and the
    /// developer console.
    /// </summary>
    public sealed class GameSceneInstaller : MonoInstaller
    {
        /// <summary>
        /// Scene-assigned assets and prefabs; each is handed to the container below, and some go to
        /// only one consumer.
        /// </summary>
        [SerializeField] private CitiesData _citiesData;
        [SerializeField] private WeaponVisuals _weaponVisuals;
        [SerializeField] private WeaponsVisualOverrides _visualOverrides;
        [SerializeField] private DirectionalTrajectoryData _directionalTrajectoryData;
        [SerializeField] private RocketsMovementData _movementData;
        [SerializeField] private CurveScriptable _dirtyBombScale;
        [SerializeField] private Transform _dirtyBombWarheadPrefab;
        [SerializeField] private LineTrajectoryRenderer _trajectoryRendererPrefab;
        [SerializeField] private LineRenderer _rangeLinePrefab;
        [SerializeField] private SystemPauseTracker _systemPauseTracker;
        [SerializeField] private GameConsole _console;

        /// <summary>
        /// Zenject calls this once when the scene context installs; every binding is registered
        /// here before anything is resolved.
        /// </summary>
        public override void InstallBindings()
        {
            // Rocket data first: the bots' installer reads it while it installs.
            Container.BindInterfacesAndSelfTo<RocketsRepository>().AsSingle();
            BindDesignData();
            BindModels();
            BindRockets();
            BindSession();

            // Binding its interfaces includes IDisposable, so the container disposes the
            // controller with the scene and its storage handlers are removed.
            Container.BindInterfacesAndSelfTo<ExpansionController>().AsSingle();
            Container.BindInterfacesAndSelfTo<ConstructionController>().AsSingle();
            // Each of these factories takes the nation at creation and fills the remaining
            // constructor arguments from the container.
            Container.BindFactory<INation, ExpandCommand, ExpandCommand.Factory>();
            Container.BindFactory<INation, ConstructCommand, ConstructCommand.Factory>();
            Container.BindFactory<INation, DeconstructCommand, DeconstructCommand.Factory>();

            // A component placed in the scene, offered as the pause tracker interface.
            Container.Bind<ISystemPauseTracker>().FromInstance(_systemPauseTracker);
            Container.BindInterfacesAndSelfTo<ModelSerializer>().AsSingle();
            Container.BindInterfacesAndSelfTo<AutosaveService>().AsSingle();
            // NonLazy builds the tracker when the container starts, even if nothing injects it.
            Container.BindInterfacesAndSelfTo<ConquerAchievementTracker>().AsSingle().NonLazy();
            // Bound by its interfaces only, so the concrete reporter cannot be injected.
            Container.BindInterfacesTo<ConquerAchievementReporter>().AsSingle();

            Container.BindInstance(_console);
            // NonLazy creates the cheats handler at startup; it is bound to its own type only.
            Container.Bind<CheatsHandler>().AsSingle().NonLazy();
        }

        private void BindDesignData()
        {
            Container.BindInstance(_citiesData);
            Container.BindInstance(_weaponVisuals);
            Container.BindInterfacesAndSelfTo<WeaponVisualsRepository>().AsSingle();
            // The asset is reachable only through its interfaces, not as WeaponsVisualOverrides.
            Container.BindInterfacesTo<WeaponsVisualOverrides>().FromInstance(_visualOverrides);
            Container.BindInstance(_directionalTrajectoryData);
            Container.BindInterfacesTo<RocketsMovementData>().FromInstance(_movementData);
            // Only DirtyBombController receives this curve; no other consumer of CurveScriptable
            // gets it from this binding.
            Container.BindInstance(_dirtyBombScale).WhenInjectedInto<DirtyBombController>();
            // Scoped to the hit history presenter, so this prefab Transform does not clash with
            // the globe Transform bound for GameEndingImpactsPresenter.
            Container.BindInstance(_dirtyBombWarheadPrefab).WhenInjectedInto<OffendersHitHistoryReactivePresenter>();
        }

        // The storages tell of loaded models in this order, the order a new match creates them in.
        private void BindModels()
        {
            // Installers such as ExpansionInstallerBase add a model's factory bindings and its
            // storage to this container.
            GameSessionInstallerBase.Install(Container);
            CountryInstaller.Install(Container);
            PlayerInstaller.Install(Container);
            SuperpowerInstaller.Install(Container);
            AbilitiesInstaller.Install(Container);
            CooldownsInstaller.Install(Container);
            GameActionInstaller.Install(Container);
            ResearchInstaller.Install(Container);
            DiplomacyInstaller.Install(Container);
            BotsInstaller.Install(Container);
            SuperweaponsInstaller.Install(Container);
            AreaOfEffectInstaller.Install(Container);
            OffenderHitHistoryInstaller.Install(Container);
            GameplayPauseInstaller.Install(Container);
            StateOfWarInstallerBase.Install(Container);
            SpatialTargetActionInstallerBase.Install(Container);
            DefenderInstallerBase.Install(Container);
            PlayTimeInstallerBase.Install(Container);
            CityInstallerBase.Install(Container);
            ExpansionInstallerBase.Install(Container);

            // Offenders are bound here directly, following the same pattern as a generated
            // installer, plus a property serialization factory for offender references.
            Container.BindFactory<int, float, OffenderInitializationData, OffenderModel, OffenderFactory>();
            Container.Bind<IModelFactory<IOffender, float, OffenderInitializationData>>().To<OffenderFactory>().FromResolve();
            Container.Bind<ISerializableModelFactory>().To<OffenderFactory>().FromResolve();
            Container.BindFactory<OffenderModel, OffenderReactivePresenter, OffenderReactivePresenterFactory>();
            Container.BindInterfacesAndSelfTo<OffenderStorage>().AsSingle();
            Container.BindPropertySerializationFactory<OffenderPropertySerializationFactory, IOffender>();

            // Construction actions get a serializable factory binding but no IModelFactory
            // interface binding here.
            Container.BindFactory<int, WeaponType, INation, int, IGameAction, ConstructionActionModel, ConstructionActionFactory>();
            // One more binding on the ISerializableModelFactory contract; with several bindings,
            // the container resolves it as a list rather than a single instance.
            Container.Bind<ISerializableModelFactory>().To<ConstructionActionFactory>().FromResolve();
            Container.BindFactory<ConstructionActionModel, ConstructionActionReactivePresenter, ConstructionActionReactivePresenterFactory>();
            Container.BindInterfacesAndSelfTo<ConstructionActionStorage>().AsSingle();

            Container.BindInterfacesAndSelfTo<CitiesController>().AsSingle();
        }

        private void BindRockets()
        {
            // NonLazy creates this at startup rather than on first injection, as it does for the
            // IRBM controller and the impact reaction service below.
            Container.BindInterfacesAndSelfTo<OffensiveRocketsController>().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<DefensiveRocketsController>().AsSingle();
            Container.BindInterfacesAndSelfTo<OffensiveRocketLauncher>().AsSingle();
            Container.BindInterfacesAndSelfTo<IRBMController>().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<DefenseService>().AsSingle();
            Container.BindInterfacesAndSelfTo<AttacksEnRouteWatcher>().AsSingle();
            Container.BindInterfacesAndSelfTo<RocketHitReporter>().AsSingle();
            Container.BindInterfacesAndSelfTo<ImminentImpactReactionService>().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<ManualDefendMarker>().AsSingle();
            // Attack commands take a nation and a superpower at creation; the defend commands take
            // only the nation.
            Container.BindFactory<INation, ISuperpower, AttackCommand, AttackCommand.Factory>();
            Container.BindFactory<INation, QuickDefendCommand, QuickDefendCommand.Factory>();
            Container.BindFactory<INation, ManualDefendCommand, ManualDefendCommand.Factory>();

            Container.BindInterfacesAndSelfTo<TrajectoryProvider>().AsSingle();
            // The trajectorizations are concrete singles, so they can be injected by class.
            Container.Bind<OffensiveRocketTrajectorization>().AsSingle();
            Container.Bind<DefensiveRocketTrajectorization>().AsSingle();
            Container.Bind<SphericalTrajectorization>().AsSingle();
            Container.Bind<StraightTrajectorization>().AsSingle();
            Container.Bind<PlaneTrajectorization>().AsSingle();
            // The default strategy interface resolves to the offensive trajectorization instance
            // bound above, not to a new one.
            Container.Bind<ITrajectorizationStrategy>().To<OffensiveRocketTrajectorization>().FromResolve();
            Container.BindInterfacesTo<QuadraticBezierDirectionalTrajectorization>().AsSingle();
            // Renderers are pooled, and each one is instantiated from the prefab when the pool
            // needs a new one.
            Container.BindMemoryPool<LineTrajectoryRenderer, TrajectoryRendererCollection.TrajectoryPool>()
                .FromComponentInNewPrefab(_trajectoryRendererPrefab);
            // A LineTrajectoryRenderer gets the LineRenderer on its own GameObject.
            Container.Bind<LineRenderer>().FromComponentSibling().WhenInjectedInto<LineTrajectoryRenderer>();
            // AsTransient gives every consumer its own collection.
            Container.Bind<ITrajectoryRenderer>().To<TrajectoryRendererCollection>().AsTransient();
            // This LineRenderer pool is visible only to CircleRangeDrawer, which builds from the
            // range line prefab.
            Container.BindMemoryPool<LineRenderer, MonoMemoryPool<LineRenderer>>()
                .FromComponentInNewPrefab(_rangeLinePrefab).WhenInjectedInto<CircleRangeDrawer>();
            Container.BindInterfacesTo<CircleRangeDrawer>().AsSingle();
            Container.BindInterfacesTo<RocketRangeDrawer>().AsSingle();
            Container.BindInterfacesTo<SuperweaponRangeDrawer>().AsSingle();

            Container.BindInterfacesAndSelfTo<WeaponViewRepository>().AsSingle();
            Container.BindInterfacesTo<RocketViewFactory>().AsSingle();
            Container.BindInterfacesTo<MaterialReplacer>().AsSingle();
            // A pooled rocket view's own parts.
            Container.Bind<MonoDisposablePoolItem>().FromComponentSibling().WhenInjectedInto<RocketView>();
            // includeInactive also collects parts on disabled children; RocketView and
            // SolarLaserView each receive their own child list.
            Container.Bind<IViewZombie>().FromComponentsInChildren(includeInactive: true).WhenInjectedInto(typeof(RocketView), typeof(SolarLaserView));
            Container.Bind<ITearDownView>().FromComponentsInChildren(includeInactive: true).WhenInjectedInto<RocketView>();
            // A superweapon view's own parts: its fade-out, its animator, its trails.
            Container.Bind<IDisappearView>().FromComponentSibling().WhenInjectedInto(typeof(TridentView), typeof(SolarLaserView));
            // The Trident view gets the first Animator found under it.
            Container.Bind<Animator>().FromComponentInChildren().WhenInjectedInto<TridentView>();
            Container.Bind<TrailRenderer>().FromComponentsInChildren(includeInactive: true).WhenInjectedInto<StealthView>();
        }

        private void BindSession()
        {
            Container.BindInterfacesAndSelfTo<GameDataSetup>().AsSingle();
            Container.BindInterfacesAndSelfTo<GameplaySceneManager>().AsSingle();
            Container.BindInterfacesAndSelfTo<GameWindowSetup>().AsSingle();
            Container.BindInterfacesAndSelfTo<GameSessionController>().AsSingle();
            Container.Bind<GameSessionStateRepository>().AsSingle();
            Container.Bind<WeaponTypeToSessionStateMapping>().AsSingle();
            // Session states are bound only through their interfaces, with one single instance
            // each.
            Container.BindInterfacesTo<GameSessionIdleState>().AsSingle();
            Container.BindInterfacesTo<GameSessionUIOpenState>().AsSingle();
            Container.BindInterfacesTo<GameSessionSingleAttackState>().AsSingle();
            Container.BindInterfacesTo<GameSessionExpandState>().AsSingle();
            Container.BindInterfacesTo<GameSessionSelectResearchState>().AsSingle();
            Container.BindInterfacesTo<GameSessionFirstStrikeState>().AsSingle();
            Container.BindInterfacesTo<GameSessionDiplomacyState>().AsSingle();
            Container.BindInterfacesTo<GameSessionSuperweaponAttackState>().AsSingle();
            Container.BindInterfacesTo<GameSessionSuperweaponUseState>().AsSingle();
            // The fast-forward command factory needs no runtime argument.
            Container.BindFactory<FastForwardToggleCommand, FastForwardToggleCommand.Factory>();

            // The game initializables run in this order once every model exists.
            Container.BindInterfacesAndSelfTo<TimeManipulationService>().AsSingle();
            Container.BindInterfacesAndSelfTo<MatchEndTracker>().AsSingle();
            Container.BindInterfacesTo<TimeManipulationReporter>().AsSingle();
            Container.BindInterfacesAndSelfTo<MatchResultReporter>().AsSingle();
            // NonLazy makes the ending presenter exist from startup.
            Container.BindInterfacesAndSelfTo<GameEndingPresenter>().AsSingle().NonLazy();
            Container.Bind<GameEndingImpactsPresenter>().AsSingle();
            // FromResolveGetter takes the transform of the resolved GlobeInfo, and only the
            // impacts presenter receives it.
            Container.Bind<Transform>().FromResolveGetter<GlobeInfo>(globe => globe.transform).WhenInjectedInto<GameEndingImpactsPresenter>();
            Container.BindInterfacesTo<TutorialBehaviour>().AsSingle();
        }
    }
}
