/*
 * Registers the bot subsystem with a Zenject container: the bot controller, the DefaultBot
 * factory, perception services, the possible-action factories, strategies, personalities and the
 * superweapon use strategies. Weapon ranges are read when the installer is constructed and later
 * passed as constructor arguments to the strategy bindings made in InstallBindings. Several
 * interfaces are bound more than once, and DefaultBot.Factory receives its personalities and
 * strategy factories as lists built from such repeated bindings.
 */
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.DataManagement;
using Ralvevik.MVRP.Storage;
using Evdarel.Bots.Actions;
using Evdarel.Bots.Grudges;
using Evdarel.Bots.Grudges.Generated;
using Evdarel.Bots.Perception;
using Evdarel.Bots.Personalities;
using Evdarel.Bots.Strategies;
using Evdarel.Bots.Superweapons;
using Evdarel.Bots.Superweapons.Providers;
using Evdarel.Bots.Superweapons.Strategies;
using Evdarel.Globe;
using Evdarel.Nations;
using Evdarel.Rockets;
using Evdarel.Rockets.Offenders;
using Evdarel.Serialization;
using Evdarel.Superpowers;
using JetBrains.Annotations;
using Zenject;

namespace Evdarel.Bots
{
    [UsedImplicitly]
    public sealed class BotsInstaller : Installer<BotsInstaller>
    {
        /// <summary>
        /// Damage radius from the SolarLaser data entry divided by 180; passed to
        /// DumbSolarLaserStrategy.
        /// </summary>
        private readonly float _solarRange;
        /// <summary>
        /// Radius from the KaliStorm data entry, divided by the same 180; used as the range of the
        /// KaliStorm anti-rocket strategy.
        /// </summary>
        private readonly float _kaliRange;
        /// <summary>
        /// Impact radius of the Damascus_CHILD offender, used as the range of the anti-rocket
        /// strategy bound for WeaponType.Damascus; unlike the other two ranges it is taken as is,
        /// without division.
        /// </summary>
        private readonly float _damascusRange;
        /// <summary>
        /// Each of these six types gets its own DefaultAggressiveSuperweaponStrategy binding in
        /// BindSuperweaponUseStrategies, so adding a type here adds one more strategy to the
        /// aggressive collection.
        /// </summary>
        private static readonly WeaponType[] _aggressiveSuperweapons =
        {
            WeaponType.Tsar,
            WeaponType.Trident,
            WeaponType.DirtyBomb,
            WeaponType.CobaltBomb,
            WeaponType.StealthBomber,
            WeaponType.HypersonicMissile
        };
        
        /// <summary>
        /// Both repositories are injected when the installer is instantiated, so they must already
        /// be resolvable then, and the three ranges are fixed before InstallBindings runs.
        /// </summary>
        public BotsInstaller(IDataRepositoryReader reader, IOffendersRepository offendersRepository)
        {
            _solarRange = reader.Read(" SolarLaser", "DamageRadius").GetFloat() / 180;
            _kaliRange = reader.Read(" KaliStorm", "Radius").GetFloat() / 180;
            _damascusRange = offendersRepository.GetOffenderData(WeaponType.Damascus_CHILD).ImpactRadius;
        }

        public override void InstallBindings()
        {
            GrudgeInstallerBase.Install(Container);
            // NonLazy makes the container create the controller at startup instead of on its first
            // resolve.
            Container.BindInterfacesAndSelfTo<BotsController>().AsSingle().NonLazy();
            // Superpower id, personality and strategy are runtime arguments of
            // DefaultBot.Factory.Create; every other DefaultBot constructor parameter is injected
            // by the container.
            Container.BindFactory<int, IBotPersonality, IBotStrategy, DefaultBot, DefaultBot.Factory>().AsSingle();
            Container.BindInterfacesTo<NationValuePerceptionFactory>().AsSingle();
            Container.BindInterfacesTo<DefaultTilePerceptionCalculation>().AsSingle();
            Container.BindInterfacesTo<DefaultTilePerceptionSettings>().AsSingle();
            Container.BindInterfacesAndSelfTo<SuperweaponsPerception>().AsSingle();
            Container.BindInterfacesAndSelfTo<CommonSense>().AsSingle();
            Container.BindInterfacesAndSelfTo<BotPossibleActionFactory>().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<PossibleExpansionsFactory>().AsSingle();
            Container.BindInterfacesAndSelfTo<PossibleConstructionFactory>().AsSingle();
            Container.BindInterfacesAndSelfTo<PossibleAttackFactory>().AsSingle();
            Container.BindInterfacesAndSelfTo<PossibleDefendFactory>().AsSingle();
            Container.BindInterfacesAndSelfTo<PossibleResearchFactory>().AsSingle();
            Container.BindInterfacesAndSelfTo<PossibleNegotiationsFactory>().AsSingle();
            Container.BindFactory<INation, PossibleDeconstruction, PossibleDeconstruction.Factory>();
            Container.BindInterfacesAndSelfTo<CountryImaginaryState.Repository>().AsSingle();
            Container.BindInterfacesAndSelfTo<NationImaginaryState.Repository>().AsSingle();
            Container.BindFactory<IEntitiesStorage<ISuperpower>, IEntitiesStorage<Expanding.IExpansion>, ExpansiveBotStrategy, ExpansiveBotStrategy.Factory>();
            Container.BindFactory<ScientificBotStrategy, ScientificBotStrategy.Factory>();
            Container.BindFactory<AggressiveBotStrategy, AggressiveBotStrategy.Factory>();
            // FromResolve makes each IBotStrategyFactory entry resolve to the factory bound just
            // above. DefaultBot.Factory picks from this list by StrategyRoll modulo its count, so
            // adding or removing these bindings changes which strategy a given roll selects.
            Container.Bind<IBotStrategyFactory>().To<ExpansiveBotStrategy.Factory>().FromResolve();
            Container.Bind<IBotStrategyFactory>().To<ScientificBotStrategy.Factory>().FromResolve();
            Container.Bind<IBotStrategyFactory>().To<AggressiveBotStrategy.Factory>().FromResolve();
            // These three bindings form the personality list that DefaultBot.Factory indexes by
            // PersonalityRoll modulo 3; for example, a roll of 7 gives index 1.
            Container.Bind<IBotPersonality>().To<AggressiveBotPersonality>().AsSingle();
            Container.Bind<IBotPersonality>().To<DefensiveBotPersonality>().AsSingle();
            Container.Bind<IBotPersonality>().To<BalancedBotPersonality>().AsSingle();
            Container.BindPropertySerializationFactory<GrudgePropertySerializationFactory, IGrudge>();
            Container.BindFactory<IBot, SuperweaponActionsProvider, SuperweaponActionsProvider.Factory>();
            Container.Bind<AggressiveSuperweaponActionsProvider>().AsSingle();
            Container.Bind<ExpansiveSuperweaponActionsProvider>().AsSingle();
            BindSuperweaponUseStrategies();
        }

        /// <summary>
        /// Each Bind call here is a separate binding. AsCached keeps one instance per binding, so
        /// the same concrete class bound with different arguments yields distinct entries in an
        /// injected collection.
        /// </summary>
        private void BindSuperweaponUseStrategies()
        {
            for (int i = 0; i < _aggressiveSuperweapons.Length; i++)
            {
                // The weapon type is supplied for both constructor arguments of the default
                // strategy.
                Container.Bind<IAggressiveSuperweaponUseStrategy>()
                         .To<DefaultAggressiveSuperweaponStrategy>()
                         .AsCached()
                         .WithArguments(_aggressiveSuperweapons[i], _aggressiveSuperweapons[i]);
            }
            // KaliStorm and Damascus share AntiRocketSuperweaponStrategy and differ only in the
            // weapon type and range passed in.
            Container.Bind<IAggressiveSuperweaponUseStrategy>()
                     .To<AntiRocketSuperweaponStrategy>()
                     .AsCached()
                     .WithArguments(WeaponType.KaliStorm, _kaliRange);
            Container.Bind<IAggressiveSuperweaponUseStrategy>()
                     .To<AntiRocketSuperweaponStrategy>()
                     .AsCached()
                     .WithArguments(WeaponType.Damascus, _damascusRange);
            Container.Bind<IAggressiveSuperweaponUseStrategy>()
                     .To<SemeyLauncherStrategy>()
                     .AsCached();
            Container.Bind<IAggressiveSuperweaponUseStrategy>()
                     .To<DumbSolarLaserStrategy>()
                     .AsCached()
                     .WithArguments(_solarRange);
            // Defensive and expansive strategies are bound under their own interfaces, so they
            // stay out of the aggressive collection.
            Container.Bind<IDefensiveSuperweaponUseStrategy>()
                     .To<IronDomeSuperweaponUseStrategy>()
                     .AsCached();
            Container.Bind<IExpansiveSuperweaponUseStrategy>()
                     .To<InfiltratorsUseStrategy>()
                     .AsCached();
        }
    }
}
