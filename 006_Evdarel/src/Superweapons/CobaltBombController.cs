/*
 * Launches cobalt bomb rockets from a superpower's capital toward a target. When the attack action
 * of any cobalt bomb offender completes, every country within that offender's impact radius of its
 * destination is stunned for a configured duration. The constructor hooks the attacks storage's
 * Added event, so each offender added afterwards is checked by type, whichever code launched it.
 * The ability's state machine gets a fixed-time cooldown whose length is the configured build
 * time.
 */
using System.Collections.Generic;
using Ralvevik.DataManagement;
using Ralvevik.MVRP.Model;
using Ralvevik.MVRP.Storage;
using Evdarel.Ability;
using Evdarel.Ability.State;
using Evdarel.Cooldowns;
using Evdarel.Countries;
using Evdarel.Countries.DamageSystem;
using Evdarel.GameActions;
using Evdarel.Rockets;
using Evdarel.Rockets.Offenders;
using Evdarel.Superpowers;
using Evdarel.Superweapons.NationFire;
using JetBrains.Annotations;
using UniRx;
using UnityEngine;
using static Ralvevik.BlindUtilities.DebugUtilities.BlindAssertions;

namespace Evdarel.Superweapons
{
    [UsedImplicitly]
    public sealed class CobaltBombController : SuperweaponController
    {
        /// <summary>
        /// Radius taken from the cobalt bomb offender data fetched once in the constructor.
        /// </summary>
        public override float EffectRange => _cobaltBombData.ImpactRadius;

        public override WeaponType Superweapon => WeaponType.CobaltBomb;

        public CobaltBombController(
                IOffendersRepository offendersRepository,
                OffensiveRocketLauncher rocketLauncher,
                ICountryController countryController,
                IDamagePointMesh pointMesh,
                IDataRepositoryReader dataReader,
                IEntitiesStorage<IOffender> attacksStorage,

                DefaultSuperweaponStateMachine.Factory stateMachineFactory,
                FixedTimeCooldownFactory.Provider cooldownsProvider
        )
        {
            _rocketLauncher = rocketLauncher.AssertNotNull();
            // Looked up by the Superweapon property, which always returns CobaltBomb.
            _cobaltBombData = offendersRepository.AssertNotNull().GetOffenderData(Superweapon);
            _countryController = countryController.AssertNotNull();
            _pointMesh = pointMesh.AssertNotNull();
            _attacksStorage = attacksStorage.AssertNotNull();
            _stateMachineFactory = stateMachineFactory.AssertNotNull();
            _cooldownsProvider = cooldownsProvider.AssertNotNull();

            // From here on, every offender added to the storage passes through OnRocketShot, not
            // just the ones this controller launches.
            _attacksStorage.Added += OnRocketShot;
            // One set is reused as the output buffer for every hit instead of being allocated per
            // hit.
            _affectedCountries = new HashSet<int>();
            // Both values are read once at construction, so later changes to the data repository
            // do not reach this controller.
            _cobaltDuration     = dataReader.Read(" CobaltBomb", "Cobalt Duration").GetFloat();
            _buildTime          = dataReader.Read(" CobaltBomb", "Build Time").GetFloat();
        }

        private void OnRocketShot(IOffender offender)
        {
            // Other weapon types are ignored, so each controller reacts only to its own offenders.
            if (offender.OffenderData.Type == WeaponType.CobaltBomb)
            {
                // The stun is deferred until the Attack action reaches Completed, so nothing
                // happens at launch. The destination and offender are captured for the callback.
                offender.Action.WhenType(GameActionType.Attack)
                        .SubscribeToStateCompleted(_ => OnGlobeHit(offender.Destination, offender));
            }
        }

        /// <summary>
        /// Launches from the capital country's position and returns the launcher's action, so the
        /// caller can track the attack's lifetime.
        /// </summary>
        protected override IGameAction UseImpl(ISuperpower superpower, Vector3 target, GameObject targetObject) {
            var origin = superpower.Capital.Country.Position;
            var superpowerId = superpower.StaticData.SuperpowerId;
            return _rocketLauncher.LaunchAttack(origin, target, superpowerId, _cobaltBombData).Action;
        }

        private void OnGlobeHit(Vector3 to, IOffender offender) {
            // Uses the radius from the hitting offender's own data, then fills the shared set with
            // the ids of the countries it reaches.
            _pointMesh.GetCountriesAffected(to, offender.OffenderData.ImpactRadius, _affectedCountries);
            foreach (var country in _affectedCountries) {
                // Each country id in the set is stunned for the same configured duration.
                _countryController.StunCountry(country, _cobaltDuration);
            }
        }

        public override IAbilityStateMachine MakeStateMachine(IAbility ability, string researchName)
            {
                // The cooldown is created per ability owner and lasts _buildTime.
                IAbilityCooldownFactory cooldownFactory = _cooldownsProvider.Create(ability.Owner, _buildTime);
                return _stateMachineFactory.Create(ability, this, cooldownFactory, researchName);
            }

        private readonly OffensiveRocketLauncher _rocketLauncher;
        private readonly OffenderData _cobaltBombData;
        private readonly ICountryController _countryController;
        private readonly IDamagePointMesh _pointMesh;
        private readonly IEntitiesStorage<IOffender> _attacksStorage;
        private readonly HashSet<int> _affectedCountries;
        private readonly float _cobaltDuration;

        private readonly DefaultSuperweaponStateMachine.Factory _stateMachineFactory;
        private readonly FixedTimeCooldownFactory.Provider _cooldownsProvider;
        private readonly float _buildTime;
    }
}
