/*
 * Sets up the four abilities of each superpower when its ability set is added to storage: a first
 * strike, a scan and two superweapons. For each ability, the handler takes or creates an IAbility,
 * gives it a command and then a state machine, and finally passes all four to
 * abilities.Initialize. Commands of any superpower other than the session's selected one are
 * wrapped in EmptyExecuteGlobeActionCommandDecorator. The storage subscription lasts from
 * construction until Dispose.
 */
using System;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.DataManagement;
using Ralvevik.MVRP.Storage;
using Evdarel.Ability.State;
using Evdarel.Cooldowns;
using Evdarel.Game.Session;
using Evdarel.GameActions;
using Evdarel.Superpowers;
using Evdarel.Superpowers.Abilities;
using Evdarel.Superweapons;
using JetBrains.Annotations;

namespace Evdarel.Ability
{
    [UsedImplicitly]
    public sealed class AbilitiesController : IDisposable
    {
        /// <summary>
        /// Key passed, together with the scan ability, to the default state machine factory.
        /// </summary>
        private const string COOLDOWN_KEY = "14_cooldown";

        private readonly IEntitiesStorage<ISuperpowerAbilities> _abilitiesStorage;
        private readonly IEntitiesStorage<ISuperpower> _powersStorage;

        private readonly AbilityFactory _abilitiesFactory;
        private readonly FirstStrikeCommand.Factory _firstStrikeFactory;
        private readonly ScanCommand.Factory _tacticalHighlightFactory;
        private readonly SuperweaponAbility.Factory _superweaponFactory;
        private readonly DefaultAbilityStateMachine.Factory _defaultAbilityStateMachineFactory;
        private readonly FirstStrikeAbilityStateMachine.Factory _firstStrikeStateMachineFactory;
        private readonly FixedTimeCooldownFactory.Provider _cooldownFactoryProvider;
        private readonly FirstStrikeLoadProgressStorage.Provider _firstStrikeProgressFactoryProvider;
        private readonly SuperweaponControllerProvider _superweaponProvider;
        private readonly ISingletonStorage<IGameSession> _sessionStorage;
        /// <summary>
        /// Read once at construction, so every superpower's scan gets the same cooldown value.
        /// </summary>
        private readonly float _scanCooldown;

        public AbilitiesController(
            IEntitiesStorage<ISuperpowerAbilities> abilitiesStorage,
            IEntitiesStorage<ISuperpower> powersStorage, ISingletonStorage<IGameSession> sessionStorage,
            AbilityFactory abilitiesFactory,
            FirstStrikeCommand.Factory firstStrikeFactory,
            ScanCommand.Factory tacticalHighlightFactory,
            SuperweaponAbility.Factory superweaponFactory,
            DefaultAbilityStateMachine.Factory defaultAbilityStateMachineFactory,
            FirstStrikeAbilityStateMachine.Factory firstStrikeStateMachineFactory,
            FixedTimeCooldownFactory.Provider cooldownFactoryProvider,
            FirstStrikeLoadProgressStorage.Provider firstStrikeProgressFactoryProvider,
            SuperweaponControllerProvider superweaponProvider,
            IDataRepositoryReader dataReader)
        {
            _abilitiesStorage = BlindAssertions.AssertNotNull(abilitiesStorage);
            _powersStorage = BlindAssertions.AssertNotNull(powersStorage);
            _abilitiesFactory = BlindAssertions.AssertNotNull(abilitiesFactory);
            _firstStrikeFactory = BlindAssertions.AssertNotNull(firstStrikeFactory);
            _tacticalHighlightFactory = BlindAssertions.AssertNotNull(tacticalHighlightFactory);
            _superweaponFactory = BlindAssertions.AssertNotNull(superweaponFactory);
            _defaultAbilityStateMachineFactory = BlindAssertions.AssertNotNull(defaultAbilityStateMachineFactory);
            _firstStrikeStateMachineFactory = BlindAssertions.AssertNotNull(firstStrikeStateMachineFactory);
            _cooldownFactoryProvider = BlindAssertions.AssertNotNull(cooldownFactoryProvider);
            _firstStrikeProgressFactoryProvider = BlindAssertions.AssertNotNull(firstStrikeProgressFactoryProvider);
            _superweaponProvider = BlindAssertions.AssertNotNull(superweaponProvider);
            _sessionStorage = BlindAssertions.AssertNotNull(sessionStorage);
            // Setup is driven only by the Added event; the constructor does not walk entries
            // already in storage.
            _abilitiesStorage.Added += OnSuperpowerAdded;
            _scanCooldown = BlindAssertions.AssertNotNull(dataReader)
                .Read(" Abilities", "Scan Cooldown").GetFloat();
        }

        private void OnSuperpowerAdded(ISuperpowerAbilities abilities)
        {
            // A superpower with the same id must already be in _powersStorage, because its fields
            // are read directly below.
            ISuperpower superpower = _powersStorage.FirstOrDefault(s => s.StaticData.SuperpowerId ==
                                                                        abilities.SuperpowerId);
            // True only for the superpower chosen in the current session description; every
            // command below is wrapped when this is false.
            bool isActiveSuperpower = superpower.StaticData.SuperpowerId == _sessionStorage.Value.Description.SelectedSuperpower;
            // The first strike ability is always newly created. The other three reuse the ability
            // already in the set when one is present.
            IAbility firstStrike = _abilitiesFactory.Create(abilities.SuperpowerId);
            FirstStrikeCommand firstStrikeCommand = _firstStrikeFactory.Create();
            // The concrete command stays in firstStrikeCommand so it can be bound later, even when
            // the ability holds only the decorator.
            firstStrike.AbilityCommand = isActiveSuperpower
                ? (IGlobeActionCommand) firstStrikeCommand
                : new EmptyExecuteGlobeActionCommandDecorator(firstStrikeCommand);
            // Instead of a cooldown, the first strike state machine gets the load progress storage
            // created for this superpower id.
            firstStrike.StateMachine =
                _firstStrikeStateMachineFactory.Create(firstStrike,
                    _firstStrikeProgressFactoryProvider.Create(abilities.SuperpowerId));
            // Whether reused or created, the scan ability has its command and state machine
            // overwritten here.
            var scan = abilities.Scan ?? _abilitiesFactory.Create(abilities.SuperpowerId);
            scan.AbilityCommand = _tacticalHighlightFactory.Create(superpower);
            if (!isActiveSuperpower)
                scan.AbilityCommand = new EmptyExecuteGlobeActionCommandDecorator(scan.AbilityCommand);
            // The cooldown factory is built from the superpower id and _scanCooldown. For example,
            // a value of 5 read from data gives every scan that same 5.
            scan.StateMachine =
                _defaultAbilityStateMachineFactory.Create(COOLDOWN_KEY, scan,
                    _cooldownFactoryProvider.Create(abilities.SuperpowerId,
                        _scanCooldown));
            // Binding happens after firstStrike has both its command and its state machine, so the
            // command sees the fully set up ability.
            firstStrikeCommand.BindAbilityState(firstStrike);
            // Superweapons must hold at least two entries. Index 0 feeds the first slot and index
            // 1 the second, and each slot uses one label for both its command and its state
            // machine.
            var superweapons = superpower.Superweapons;
            var superweapon1 = abilities.Superweapon1 ?? _abilitiesFactory.Create(abilities.SuperpowerId);
            superweapon1.AbilityCommand = _superweaponFactory.Create(superweapons[0], superpower, "Superweapon_1");
            if(!isActiveSuperpower)
                superweapon1.AbilityCommand = new EmptyExecuteGlobeActionCommandDecorator(superweapon1.AbilityCommand);
            // The state machine comes from the controller registered for this weapon type, so its
            // kind depends on that controller.
            superweapon1.StateMachine = _superweaponProvider.Get(superweapons[0])
                .MakeStateMachine(superweapon1, "Superweapon_1");
            var superweapon2 = abilities.Superweapon2 ?? _abilitiesFactory.Create(abilities.SuperpowerId);
            superweapon2.AbilityCommand = _superweaponFactory.Create(superweapons[1], superpower, "Superweapon_2");
            if(!isActiveSuperpower)
                superweapon2.AbilityCommand = new EmptyExecuteGlobeActionCommandDecorator(superweapon2.AbilityCommand);
            superweapon2.StateMachine = _superweaponProvider.Get(superweapons[1])
                .MakeStateMachine(superweapon2, "Superweapon_2");
            abilities.Initialize(firstStrike, scan, superweapon1, superweapon2);
        }

        public void Dispose()
        {
            _abilitiesStorage.Added -= OnSuperpowerAdded;
        }
    }
}
