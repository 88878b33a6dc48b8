/*
 * Launch goes through the launcher, spends one silo rocket and may start a cooldown. A first
 * strike takes two calls: GetFirstStrikeOnTargetNonAlloc fills a reusable AttackCollection, and
 * PerformFirstStrike fires from it after checking each entry again. Flights are followed through
 * the offenders storage: each offender present at construction or added later gets its
 * subscriptions in _flights, which are dropped on removal and disposed with the controller.
 */
using System;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.DataManagement;
using Ralvevik.MVRP.Model;
using Ralvevik.MVRP.Storage;
using Evdarel.Cooldowns;
using Evdarel.Countries.DamageSystem;
using Evdarel.Game;
using Evdarel.GameActions;
using Evdarel.Globe;
using Evdarel.Nations;
using Evdarel.Rockets.Data;
using Evdarel.Superpowers;
using Evdarel.Utilities.Logging;
using JetBrains.Annotations;
using UniRx;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Evdarel.Rockets.Offenders
{
    /// <summary>
    /// Launches silo rockets along their trajectory (a nation's attack, or a first strike: one rocket
    /// from every nation that reaches, spread around the target) and settles every offender in flight:
    /// its damage lands when its attack stage completes, and one shot down to no hit points is
    /// interrupted. Any weapon fired ends the chance of peace.
    /// </summary>
    [UsedImplicitly]
    public sealed class OffensiveRocketsController : RocketsController, IOffensiveRocketsController, IFirstStrikeNotifier, IDisposable
    {
        /// <summary>
        /// Rocket types ShortestReaching tries, in this order; on equal range the earlier type
        /// stays the pick because the comparison is strict.
        /// </summary>
        private static readonly WeaponType[] SiloRockets = { WeaponType.Cruise, WeaponType.IRBM, WeaponType.ICBM };

        private readonly OffensiveRocketLauncher _launcher;
        private readonly IOffendersRepository _offenders;
        private readonly IDamageDealer _damageDealer;
        private readonly IRocketHitReporter _hitReporter;
        private readonly IEntitiesStorage<IOffender> _offendersStorage;
        private readonly ISingletonStorage<IStateOfWar> _stateOfWar;
        private readonly IGlobeInfo _globe;
        /// <summary>
        /// Largest angle, in degrees, by which each first-strike aim point is turned away from the
        /// target; read once when built.
        /// </summary>
        private readonly float _firstStrikeSpread;
        /// <summary>
        /// Each offender's hit and interrupt subscriptions, held as one entry keyed by the
        /// offender.
        /// </summary>
        private readonly DictionaryDisposable<IOffender, IDisposable> _flights = new DictionaryDisposable<IOffender, IDisposable>();

        public event Action<ISuperpower> FirstStrikeLaunched;

        public OffensiveRocketsController(IRocketsRepository rocketsRepository, IModelFactory<ICooldown, IGameAction> cooldownFactory,
            GameActionFactory gameActionsFactory, OffensiveRocketLauncher launcher, IOffendersRepository offenders,
            IDamageDealer damageDealer, IRocketHitReporter hitReporter, IEntitiesStorage<IOffender> offendersStorage,
            ISingletonStorage<IStateOfWar> stateOfWar, IGlobeInfo globe, IDataRepositoryReader reader)
            : base(rocketsRepository, cooldownFactory, gameActionsFactory)
        {
            _launcher = launcher.AssertNotNull();
            _offenders = offenders.AssertNotNull();
            _damageDealer = damageDealer.AssertNotNull();
            _hitReporter = hitReporter.AssertNotNull();
            _offendersStorage = offendersStorage.AssertNotNull();
            _stateOfWar = stateOfWar.AssertNotNull();
            _globe = globe.AssertNotNull();
            _firstStrikeSpread = reader.Read(" Abilities", "First Strike Spread Degrees").GetFloat();

            // Offenders loaded from a save arrive through Added too.
            for (var i = 0; i < _offendersStorage.Entities.Count; i++)
            {
                // Offenders already in storage are handled before the events are hooked up, so
                // none of them is handled twice.
                OnOffenderAdded(_offendersStorage.Entities[i]);
            }

            _offendersStorage.Added += OnOffenderAdded;
            _offendersStorage.Removed += OnOffenderRemoved;
        }

        /// <summary>
        /// Spends the nation's rocket; an idle nation then cools down from the launch.
        /// </summary>
        public IGameAction Launch(ISuperpower power, INation from, Vector3 to, OffenderData offenderData)
        {
            // The flight starts at the nation's country position, and the power's level index
            // picks the rocket's stats.
            var offender = _launcher.LaunchAttack(from.Country.Position, to, power.StaticData.SuperpowerId, offenderData,
                power.GetRocketLevelIndex(offenderData));
            from.Silos.GetRockets(offenderData.Type).Spend();
            // A busy nation keeps its current activity; only an idle one gets the launch cooldown,
            // which StartCooldown stores as its Activity.
            if (from.Activity == null)
            {
                StartCooldown(power, from, offenderData.Type, GameActionType.Attack);
            }

            return offender.Action;
        }

        public void GetFirstStrikeOnTargetNonAlloc(ISuperpower power, Vector3 target, AttackCollection possibleAttacks)
        {
            possibleAttacks.Superpower = power;
            // The collection is reused, so its power is set and old attacks are cleared first; a
            // null power leaves it empty with no power.
            possibleAttacks.Attacks.Clear();
            if (power == null)
            {
                return;
            }

            // Each nation adds at most one attack, and none when no ready rocket reaches the
            // target.
            for (var i = 0; i < power.Nations.Count; i++)
            {
                var nation = power.Nations[i];
                var rocket = ShortestReaching(power, nation, target);
                if (rocket != null)
                {
                    // Turning the target about a random axis keeps it on the globe and moves it at
                    // most _firstStrikeSpread degrees, less when the axis lies near the target
                    // direction.
                    var spread = Quaternion.AngleAxis(Random.Range(0f, _firstStrikeSpread), Random.onUnitSphere);
                    possibleAttacks.Attacks.Add(new AttackData(nation, spread * target, rocket));
                }
            }
        }

        public void PerformFirstStrike(AttackCollection possibleAttacks)
        {
            var launched = false;
            for (var i = 0; i < possibleAttacks.Attacks.Count; i++)
            {
                var attack = possibleAttacks.Attacks[i];
                // A nation lost, or a rocket spent, since the strike was aimed no longer fires.
                if (attack.Attacker.Silos.GetRockets(attack.Offender.Type).ReadyCount > 0
                    && possibleAttacks.Superpower.Nations.Contains(attack.Attacker))
                {
                    Launch(possibleAttacks.Superpower, attack.Attacker, attack.AttackPos, attack.Offender);
                    launched = true;
                }
            }

            // The event fires once per strike and only if a rocket left; a collection whose
            // entries are all stale launches nothing, silently.
            if (launched)
            {
                BlindLog.Info($"{possibleAttacks.Superpower.StaticData.Name} launches a first strike");
                FirstStrikeLaunched?.Invoke(possibleAttacks.Superpower);
            }
        }

        public void Dispose()
        {
            // The events are unhooked first, so no flight is added while the held subscriptions
            // are disposed.
            _offendersStorage.Added -= OnOffenderAdded;
            _offendersStorage.Removed -= OnOffenderRemoved;
            _flights.Dispose();
        }

        /// <summary>
        /// The ready rocket whose range at the power's level is shortest while still reaching the target.
        /// </summary>
        private OffenderData ShortestReaching(ISuperpower power, INation nation, Vector3 target)
        {
            // Globe ranges are fractions of a half circle.
            var distance = _globe.GetAngleBetweenPoints(nation.Country.Position, target) / 180f;
            OffenderData best = null;
            // Starting from float.MaxValue lets any reaching rocket win; null comes back when none
            // reaches.
            var bestRange = float.MaxValue;
            foreach (var type in SiloRockets)
            {
                // Rocket types with nothing ready, or that the repository does not treat as
                // offenders, are skipped.
                if (nation.Silos.GetRockets(type).ReadyCount == 0 || !_offenders.IsOffender(type))
                {
                    continue;
                }

                var data = _offenders.GetOffenderData(type);
                var range = data.MaxGlobeRange[power.GetRocketLevelIndex(data)];
                // Both bounds are inclusive. Example: a target 90 degrees away gives distance 0.5;
                // rockets with ranges 0.6 and 0.8 both reach, and the 0.6 rocket wins.
                if (data.MinGlobeRange <= distance && distance <= range && range < bestRange)
                {
                    best = data;
                    bestRange = range;
                }
            }

            return best;
        }

        private void OnOffenderAdded(IOffender offender)
        {
            var war = _stateOfWar.Value;
            if (war != null)
            {
                // This also runs for offenders already stored at construction, so a flight from a
                // save clears IsPeacePossible too; without a war state nothing changes.
                war.IsPeacePossible = false;
            }

            var attack = offender.Action?.WhenType(GameActionType.Attack);
            // With no action, or when WhenType gives null, the offender gets no subscriptions and
            // is never hit or interrupted by this controller.
            if (attack == null)
            {
                return;
            }

            // Hit runs when the attack stage completes, and the action is interrupted once
            // HitPoints reads 0 or less; both live in one CompositeDisposable so they go together.
            _flights[offender] = new CompositeDisposable
            {
                attack.SubscribeToStateCompleted(_ => Hit(offender)),
                offender.GetProperty<float>(nameof(IOffender.HitPoints)).Where(hp => hp <= 0).Subscribe(_ => offender.Action?.Interrupt())
            };
        }

        private void OnOffenderRemoved(IOffender offender) => _flights.Remove(offender);

        /// <summary>
        /// Carriers and decoys (no country damage) do not explode.
        /// </summary>
        private void Hit(IOffender offender)
        {
            if (offender.OffenderData.CountryDamage <= 0f)
            {
                return;
            }

            BlindLog.Info($"{offender.OffenderData.Type} of power {offender.OwnerId} hits countries {string.Join(",", offender.DamageDistribution.Keys)}");
            // Damage is spread according to the offender's DamageDistribution, then the hit is
            // reported at its destination.
            _damageDealer.DistributeDamage(offender.OffenderData.CountryDamage, offender.DamageDistribution);
            _hitReporter.RocketHit(offender, offender.Destination);
        }
    }
}
