/*
 * Launches a dirty bomb from the user's capital and, when any dirty-bomb offender's attack action
 * completes, permanently blocks the nearest country if the impact is close enough to it and
 * records the hit. The constructor subscribes to every offender added to storage and filters by
 * weapon type, so this controller also reacts to dirty bombs it did not launch itself. Dispose
 * detaches that subscription. The ability state machine uses a fixed-time cooldown set to the
 * build time read from data.
 */
using System;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.BlindUtilities.Science;
using Ralvevik.BlindUtilities.Science.Coordinates;
using Ralvevik.DataManagement;
using Ralvevik.MVRP.Storage;
using Evdarel.Ability;
using Evdarel.Ability.State;
using Evdarel.Countries;
using Evdarel.Countries.DamageSystem;
using Evdarel.Cooldowns;
using Evdarel.Data;
using Evdarel.Easings;
using Evdarel.GameActions;
using Evdarel.Rockets;
using Evdarel.Rockets.Offenders;
using JetBrains.Annotations;
using UnityEngine;
using Vector3 = UnityEngine.Vector3;

namespace Evdarel.Superweapons
{
    [UsedImplicitly]
    public sealed class DirtyBombController : SuperweaponController, IDisposable
    {
        /// <summary>
        /// Largest spherical angle, in the units returned by SphericalMath.LawOfCosinesAngle,
        /// between the impact point and the nearest damage point for that country to be blocked.
        /// </summary>
        private const float MAX_IMPACT_RANGE_ANGLE = 2;

        private readonly IDamagePointMesh _damagePointMesh;
        /// <summary>
        /// Shared singleton whose DirtyBombHits list gets one entry per completed dirty-bomb
        /// attack.
        /// </summary>
        private readonly ISingletonStorage<IOffendersHitHistory> _hitHistoryStorage;

        private readonly Data.ScriptableData.CurveScriptable _scaleCurve;
        private readonly OffenderData _dirtyBombData;
        private readonly IEntitiesStorage<IOffender> _offendersStorage;
        private readonly OffensiveRocketLauncher _rocketLauncher;
        private readonly ICountryController _countryController;
        private readonly DefaultSuperweaponStateMachine.Factory _stateMachineFactory;
        private readonly FixedTimeCooldownFactory.Provider _cooldownsProvider;
        private readonly float _buildTime;

        public override float EffectRange => 0;

        public override WeaponType Superweapon => WeaponType.DirtyBomb;

        public DirtyBombController(IOffendersRepository offendersRepository,
                                   ISingletonStorage<IOffendersHitHistory> hitHistoryStorage,
                                   IDamagePointMesh pointMesh,
                                   IDamagePointMesh damagePointMesh,
                                   OffensiveRocketLauncher rocketLauncher,
                                   IEntitiesStorage<IOffender> offendersStorage,
                                   DefaultSuperweaponStateMachine.Factory stateMachineFactory,
                                   FixedTimeCooldownFactory.Provider cooldownsProvider,
                                   IDataRepositoryReader dataReader,
                                   ICountryController countryController,
                                   Data.ScriptableData.CurveScriptable scaleCurve)
        {
            _rocketLauncher           = rocketLauncher.AssertNotNull();
            _damagePointMesh          = damagePointMesh.AssertNotNull();
            // Offender data is looked up under Superweapon, which is always WeaponType.DirtyBomb
            // here, and passed unchanged to each launch.
            _dirtyBombData            = offendersRepository.AssertNotNull().GetOffenderData(Superweapon);
            _stateMachineFactory      = stateMachineFactory.AssertNotNull();
            _offendersStorage         = offendersStorage.AssertNotNull();
            _cooldownsProvider        = cooldownsProvider.AssertNotNull();
            _hitHistoryStorage        = hitHistoryStorage.AssertNotNull();
            _countryController        = countryController.AssertNotNull();
            _scaleCurve               = scaleCurve.AssertNotNull();
            // Build time becomes the cooldown duration in MakeStateMachine.
            _buildTime                = dataReader.Read(" DirtyBomb", "Build Time").GetFloat();
            // Every added offender reaches OnOffenderAdded, which filters by type; Dispose must
            // run to remove this handler from the storage.
            _offendersStorage.Added  += OnOffenderAdded;
        }

        protected override IGameAction UseImpl(Superpowers.ISuperpower superpower,
                                               Vector3                 target,
                                               GameObject              targetObject)
        {
            // Rockets start at the user's capital country position, whatever the target.
            Vector3 origin = superpower.Capital.Country.Position;
            return _rocketLauncher.LaunchAttack(origin, target, superpower.StaticData.SuperpowerId, _dirtyBombData).Action;
        }

        public void Dispose()
        {
            _offendersStorage.Added -= OnOffenderAdded;
        }

        private void OnOffenderAdded(IOffender offender)
        {
            if (offender.OffenderData.Type != WeaponType.DirtyBomb) { return; }

            // WhenType gives the attack part of the offender's action, or null; with no attack
            // part the bomb neither blocks a country nor records a hit.
            IGameAction attackAction = offender.Action.WhenType(GameActionType.Attack);
            if (attackAction is null) { return; }
            // Blocking runs before recording, and recording happens even when OnGlobeHit returns
            // early because the impact was too far from any country.
            attackAction.SubscribeToStateCompleted(_ =>
                                                   {
                                                       OnGlobeHit(offender);
                                                       RecordDirtyBombHit(offender);
                                                   });
        }

        private void OnGlobeHit(IOffender offender)
        {
            Spherical   impactPoint   = offender.Destination.ToSpherical();
            DamagePoint nearestCountry = _damagePointMesh.GetNearestPointTo(impactPoint);

            // With a threshold of 2, an impact 1.5 from the nearest point blocks that country,
            // while one 3 away returns without blocking.
            if (SphericalMath.LawOfCosinesAngle(nearestCountry.Position, impactPoint) > MAX_IMPACT_RANGE_ANGLE)
                return;

            _countryController.BlockPermanently(nearestCountry.CountryId);
        }

        public override IAbilityStateMachine MakeStateMachine(IAbility ability, string researchName) =>
            _stateMachineFactory.Create(ability, this,
                                        _cooldownsProvider.Create(ability.Owner, _buildTime),
                                        researchName);

        private void RecordDirtyBombHit(IOffender dirtyBomb)
        {
            (Vector3 position, Quaternion rotation) trajectoryEndTangent = dirtyBomb.Trajectory.SampleWithTangentOrientation(1);
            Vector3                                 position             = trajectoryEndTangent.position;
            // eulerAngles is a Vector3; assigning it to a Vector2 keeps only the x and y angles
            // and drops z.
            Vector2                                 rotation             = trajectoryEndTangent.rotation.eulerAngles;
            // Scale is always the curve's value at 1, the same for every hit.
            float                                   scale                = _scaleCurve.Curve.Evaluate(1);

            _hitHistoryStorage.Value.DirtyBombHits.Add(new DirtyBombHitEntry(position, rotation, scale));
        }
    }
}
