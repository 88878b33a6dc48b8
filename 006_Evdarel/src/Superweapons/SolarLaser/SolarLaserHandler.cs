/*
 * Drives one solar laser entity through its stages and turns its attack into periodic damage. The
 * constructor fixes the start and flight positions, reads the tuning values and resumes at
 * whatever stage the laser already holds. Each stage reuses a CurrentAction of the right type or
 * creates one, and that action's completion moves the laser on: Setup (a Construct action) to
 * Flight (a launched rocket's action) to Attack (an Attack action), whose completion disposes the
 * laser. During Attack the handler is registered with the loop manager and deals damage every tick
 * interval where the beam has reached.
 */
using System;
using System.Collections.Generic;
using Ralvevik.BlindTime.Update.Listeners;
using Ralvevik.BlindTime.Update.Managers;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.DataManagement;
using Evdarel.Countries.DamageSystem;
using Evdarel.GameActions;
using Evdarel.Rockets;
using Evdarel.Rockets.Offenders;
using Evdarel.Superpowers;
using Evdarel.Superweapons.SolarLaser.Utilities;
using Evdarel.Trajectories;
using JetBrains.Annotations;
using UniRx;
using UnityEngine;
using Zenject;

namespace Evdarel.Superweapons.SolarLaser
{
    [UsedImplicitly]
    public sealed class SolarLaserHandler : IDisposable, IUpdateable
    {
        private readonly ISolarLaser _laser;
        private readonly ILoopManager _loopManager;
        private readonly OffensiveRocketLauncher _rocketLauncher;
        private readonly IDamageDealer _damageDealer;
        private readonly GameActionFactory _gameActionFactory;
        /// <summary>
        /// Holds only the current stage's subscriptions; SetStage disposes and clears them before
        /// entering the next stage.
        /// </summary>
        private readonly List<IDisposable> _subscriptions;
        private readonly IRocketHitReporter _rocketHitReporter;
        private readonly OffenderData _offender;
        /// <summary>
        /// Reused for every damage tick; its distribution and destination are overwritten before
        /// each rocket-hit report.
        /// </summary>
        private readonly IOffender _dummyOffender;
        private readonly float _moveSpeed;
        private readonly float _setupTime;
        private readonly float _tickDelay;
        private readonly float _damage;
        private readonly float _damageRadius;
        /// <summary>
        /// Attack time accumulated since the last damage tick.
        /// </summary>
        private float _timer;

        public int UpdatePriority => 0;

        public SolarLaserHandler([NotNull] ISolarLaser laser,
                                 [NotNull] ILoopManager loopManager,
                                 [NotNull] OffensiveRocketLauncher rocketLauncher,
                                 [NotNull] IDamageDealer damageDealer,
                                 [NotNull] GameActionFactory gameActionFactory,
                                 [NotNull] IOffendersRepository offenders,
                                 [NotNull] IDataRepositoryReader dataReader,
                                 [NotNull] IRocketHitReporter rocketHitReporter)
        {
            _laser = laser.AssertNotNull();
            _loopManager = loopManager.AssertNotNull();
            _rocketLauncher = rocketLauncher.AssertNotNull();
            _damageDealer = damageDealer.AssertNotNull();
            _gameActionFactory = gameActionFactory.AssertNotNull();
            _rocketHitReporter = rocketHitReporter.AssertNotNull();
            _offender = offenders.GetOffenderData(WeaponType.SolarLaser);
            _subscriptions = new List<IDisposable>();
            // The beam starts over the owner's capital, and FlightTarget is the target direction
            // raised to TargetAltitude.
            _laser.StartPosition = _laser.Owner.Capital.Country.Position;
            _laser.FlightTarget = _laser.Target.normalized * _laser.TargetAltitude;
            _moveSpeed = dataReader.Read(" SolarLaser", "MoveSpeed").GetFloat();
            _setupTime = dataReader.Read(" SolarLaser", "SetupTime").GetFloat();
            _tickDelay = dataReader.Read(" SolarLaser", "TickInterval").GetFloat();
            _damage = dataReader.Read(" SolarLaser", "Damage").GetFloat();
            // DamageRadius is divided by 180 for damage forecasting, e.g. 9 becomes 0.05; the
            // offender data below multiplies it back and receives the configured 9.
            _damageRadius = dataReader.Read(" SolarLaser", "DamageRadius").GetFloat() / 180f;
            _dummyOffender = new LaserOffender(laser.Owner.StaticData.SuperpowerId,
                                               new OffenderData(WeaponType.SolarLaser,
                                                                TrajectoryType.None,
                                                                0,
                                                                0,
                                                                null,
                                                                null,
                                                                _damageRadius * 180f,
                                                                0,
                                                                _damage));
            // Starting from the laser's existing stage lets a handler pick up a laser that is
            // already in flight or attacking.
            SetStage(_laser.Stage);
        }

        /// <inheritdoc />
        public void OnUpdate(float deltaTime)
        {
            // Damage only ticks in Attack, matching the loop registration made when that stage
            // begins.
            if (_laser.Stage != OrbitalWeaponStage.Attack)
                return;
            _timer += deltaTime;
            if (_timer < _tickDelay)
                return;
            // Subtracting instead of zeroing keeps the remainder: with TickInterval 0.5 and frames
            // of 0.3, the tick fires on the second frame with 0.1 carried over. At most one tick
            // fires per update, so a long frame is caught up over later frames.
            _timer -= _tickDelay;
            DealDamage();
        }

        private void DealDamage()
        {
            // Damage lands where the beam has swept to at the attack action's current progress.
            Vector3 offendingTarget = _laser.GetAttackPosition(_laser.CurrentAction.Progress);
            var distribution = _damageDealer.ForecastDamageDistribution(offendingTarget, _damageRadius);
            _damageDealer.DistributeDamage(_damage, distribution);
            _dummyOffender.DamageDistribution = new DamageDictionary(distribution);
            _dummyOffender.Destination = offendingTarget;
            // Reported as a rocket hit so the usual hit handling receives this tick's target and
            // damage distribution.
            _rocketHitReporter.RocketHit(_dummyOffender, offendingTarget);
        }

        private void SetStage(OrbitalWeaponStage stage)
        {
            // Dropping the previous stage's subscriptions keeps its completion callbacks from
            // firing after the stage changed.
            for (var i = 0; i < _subscriptions.Count; i++)
            {
                _subscriptions[i].Dispose();
            }

            _subscriptions.Clear();
            switch (stage)
            {
                case OrbitalWeaponStage.Flight:
                    SetFlightStage();
                    break;
                case OrbitalWeaponStage.Setup:
                    SetSetupStage();
                    break;
                case OrbitalWeaponStage.Attack:
                    SetupAttackStage();
                    break;
            }

            // Stage is written after the stage's action and subscriptions are in place, so
            // anything observing Stage already finds that action in CurrentAction.
            _laser.Stage = stage;
        }

        private void SetFlightStage()
        {
            // A null action also takes this branch, since null differs from None. Flight time is
            // the start-to-target angle in degrees over MoveSpeed, e.g. 60 degrees at 20 per
            // second gives 3 seconds, and the launch pairs the start direction raised to
            // TargetAltitude with FlightTarget.
            if (_laser.CurrentAction?.Type != GameActionType.None)
            {
                int superpowerId = _laser.Owner.StaticData.SuperpowerId;
                float duration = Vector3.Angle(_laser.StartPosition, _laser.FlightTarget) / _moveSpeed;
                Vector3 target = _laser.StartPosition.normalized * _laser.TargetAltitude;
                LaunchData launchData =
                    new LaunchData(target, _laser.FlightTarget, superpowerId, _offender, GameActionState.Cancelled,
                                   new[] { new GameActionInitializationData(superpowerId, duration) });
                IOffender rocket = _rocketLauncher.Launch(launchData);
                _laser.CurrentAction = rocket.Action;
            }

            // A completed flight starts the attack; a cancelled one disposes the laser instead.
            _laser.CurrentAction.SubscribeToStateCompleted(_ => { SetStage(OrbitalWeaponStage.Attack); })
                  .AddTo(_subscriptions);
            _laser.CurrentAction.SubscribeToState(GameActionState.Cancelled, _ => { _laser.Dispose(); })
                  .AddTo(_subscriptions);
        }

        private void SetSetupStage()
        {
            // Creates a Construct action lasting SetupTime unless the laser already holds one, as
            // when a handler resumes an existing laser.
            if (_laser.CurrentAction?.Type != GameActionType.Construct)
            {
                var superpowerId = _laser.Owner.StaticData.SuperpowerId;
                _laser.CurrentAction =
                    _gameActionFactory.Create(superpowerId, _setupTime, GameActionType.Construct);
            }

            _laser.CurrentAction.SubscribeToStateCompleted(_ => { SetStage(OrbitalWeaponStage.Flight); })
                  .AddTo(_subscriptions);
        }

        private void SetupAttackStage()
        {
            if (_laser.CurrentAction?.Type != GameActionType.Attack)
            {
                var superpowerId = _laser.Owner.StaticData.SuperpowerId;
                // The sweep lasts AttackLength over MoveSpeed, e.g. 10 degrees at 20 per second
                // gives 0.5 seconds.
                float duration = _laser.AttackLength / _moveSpeed;
                _laser.CurrentAction = _gameActionFactory.Create(superpowerId, duration, GameActionType.Attack);
            }

            _laser.CurrentAction.SubscribeToStateCompleted(_ => { _laser.Dispose(); })
                  .AddTo(_subscriptions);
            // This registration is what makes OnUpdate run; it is only undone in Dispose.
            _loopManager.SubscribeTimeDependant(this);
        }

        public void Dispose()
        {
            for (int i = 0; i < _subscriptions.Count; i++)
                _subscriptions[i].Dispose();
            _loopManager.UnsubscribeTimeDependant(this);
        }

        /// <summary>
        /// Zenject factory taking the laser; the container supplies the other constructor
        /// arguments.
        /// </summary>
        [UsedImplicitly]
        public sealed class Factory : PlaceholderFactory<ISolarLaser, SolarLaserHandler>
        {
        }
    }
}
