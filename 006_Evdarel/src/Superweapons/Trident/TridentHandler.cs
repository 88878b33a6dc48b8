/*
 * Drives one trident through three stages: Flight, then Setup, then Attack. In Flight a rocket
 * flies from the owner's capital to the flight target. In Setup a Spawn action runs for the setup
 * time. When either action completes, the handler moves to the next stage, and if either is
 * cancelled the model is disposed. Entering Attack builds a queue with one launch per remaining
 * missile and subscribes to the update loop. OnUpdate then fires one missile per shoot delay and
 * disposes the model when none are left. Model disposal in turn disposes this handler.
 */
using System;
using System.Collections.Generic;
using Ralvevik.BlindTime.Update.Listeners;
using Ralvevik.BlindTime.Update.Managers;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.BlindUtilities.Science;
using Ralvevik.DataManagement;
using Evdarel.BakedData;
using Evdarel.GameActions;
using Evdarel.Rockets;
using Evdarel.Rockets.Offenders;
using JetBrains.Annotations;
using UniRx;
using UnityEngine;
using Zenject;

namespace Evdarel.Superweapons.Trident
{
    [UsedImplicitly]
    public sealed class TridentHandler : IDisposable, IUpdateable
    {
        /// <summary>
        /// Zenject factory that builds a handler for a given trident; the controller calls it when
        /// a trident is added to storage.
        /// </summary>
        [UsedImplicitly]
        public sealed class Factory : PlaceholderFactory<ITrident, TridentHandler> {}

        /// <summary>
        /// One precomputed launch: world-space origin, strike site, launch direction, and whether
        /// it is a true strike or a decoy.
        /// </summary>
        private readonly struct AttackQueueItem
        {
            public readonly Vector3 Origin;
            public readonly Vector3 Target;
            public readonly Vector3 Direction;
            public readonly OffenderData Data;

            public AttackQueueItem(Vector3 origin, Vector3 target, Vector3 direction, OffenderData data)
            {
                Origin = origin;
                Target = target;
                Direction = direction;
                Data = data;
            }
        }
        
        private readonly ITrident _model;
        private readonly ILoopManager _loopManager;
        private readonly TridentStrikeSitesSelector _targetSelector;
        private readonly OffensiveRocketLauncher _rocketLauncher;
        private readonly GameActionFactory _gameActionFactory;
        private readonly OffenderData _rocketData;
        private readonly OffenderData _trueStrikeData;
        private readonly OffenderData _decoyStrikeData;
        /// <summary>
        /// Filled once when the Attack stage is entered and drained one item per shot in OnUpdate.
        /// </summary>
        private readonly Queue<AttackQueueItem> _attacksQueue;
        /// <summary>
        /// Only the current stage's action subscriptions live here; SetStage disposes them before
        /// wiring the next stage.
        /// </summary>
        private readonly List<IDisposable> _subscriptions;
        private readonly WeaponData _bakedData;
        private readonly int _attacksCount;
        private readonly int _decoysCount;
        private readonly float _shootDelay;
        private readonly float _missilesRange;
        private readonly float _flightTime;
        private readonly float _setupTime;
        /// <summary>
        /// Seconds until the next shot. It starts at 0, so the first update after Attack begins
        /// fires immediately.
        /// </summary>
        private float _cooldown;

        public int UpdatePriority { get; } = 0;
        
        public TridentHandler(IOffendersRepository offendersRepository,
                              OffensiveRocketLauncher rocketLauncher,
                              GameActionFactory gameActionFactory,
                              ITrident model,
                              IDataRepositoryReader dataReader,
                              TridentStrikeSitesSelector targetSelector,
                              IWeaponBakedDataProvider bakedDataProvider,
                              ILoopManager loopManager)
        {
            _model = model;
            _rocketLauncher = rocketLauncher.AssertNotNull();
            _gameActionFactory = gameActionFactory.AssertNotNull();
            _targetSelector = targetSelector.AssertNotNull();
            _loopManager = loopManager.AssertNotNull();
            // Whatever disposes the model, whether cancellation, no strike sites or the last shot,
            // also tears down this handler.
            _model.Disposing += _ => Dispose();
            _rocketData = offendersRepository.GetOffenderData(WeaponType.Trident);
            _trueStrikeData = offendersRepository.GetOffenderData(WeaponType.Trident_CHILD);
            _decoyStrikeData = offendersRepository.GetOffenderData(WeaponType.Trident_DECOY);
            _bakedData = bakedDataProvider.GetData(WeaponType.Trident);
            _attacksCount = dataReader.Read(" Trident", "AttacksCount").GetInt();
            _decoysCount = dataReader.Read(" Trident", "DecoysCount").GetInt();
            _shootDelay = dataReader.Read(" Trident", "ShootDelay").GetFloat();
            _missilesRange = dataReader.Read(" Trident", "MissilesRange").GetFloat();
            _flightTime = dataReader.Read(" Trident", "FlightTime").GetFloat();
            _setupTime = dataReader.Read(" Trident", "SetupTime").GetFloat();
            _attacksQueue = new Queue<AttackQueueItem>();
            _subscriptions = new List<IDisposable>();
            // Starts from the model's stored stage, so a restored trident resumes where it was
            // instead of relaunching from Flight.
            SetStage(_model.Stage);
        }
        
        public void OnUpdate(float deltaTime)
        {
            // Example with a shoot delay of 0.5 and a frame time of 0.2: after a shot the cooldown
            // steps 0.5, 0.3, 0.1, -0.1, so the fourth update after the shot fires the next
            // missile.
            _cooldown -= deltaTime;
            if (_cooldown > 0 || _attacksQueue.Count == 0)
                return;
            _cooldown = _shootDelay;
            AttackQueueItem attack = _attacksQueue.Dequeue();
            _rocketLauncher.LaunchAttack(attack.Origin, attack.Target, attack.Direction, _model.Owner.StaticData.SuperpowerId, attack.Data);
            // The model's counter is decremented per shot so it can be saved. Reaching zero
            // disposes the model, which unsubscribes this handler from the loop.
            --_model.MissilesLeft;
            if (_model.MissilesLeft == 0)
            {
                _model.Dispose();
            }
        }

        private void SetStage(OrbitalWeaponStage stage)
        {
            // Stale subscriptions must go first; otherwise a previous stage's completion callback
            // could trigger another transition.
            for (int i = 0; i < _subscriptions.Count; i++)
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
            _model.Stage = stage;
        }

        private void SetFlightStage()
        {
            // An existing real action is reused, which keeps a restored trident on its in-flight
            // rocket. A new rocket is launched only when there is no action or only a None-type
            // placeholder.
            if (_model.CurrentAction == null || _model.CurrentAction.Type == GameActionType.None)
            {
                _model.CurrentAction = CreateTridentRocket();
            }
            // Completing the flight advances to Setup; cancelling it ends the trident.
            _model.CurrentAction.SubscribeToStateCompleted(_ => SetStage(OrbitalWeaponStage.Setup)).AddTo(_subscriptions);
            _model.CurrentAction.SubscribeToState(GameActionState.Cancelled, _ => _model.Dispose()).AddTo(_subscriptions);
        }

        private void SetSetupStage()
        {
            // A restored Setup stage keeps its Spawn action and its progress; any other action is
            // replaced by a new Spawn action lasting the setup time.
            if (_model.CurrentAction?.Type != GameActionType.Spawn)
            {
                int senderId = _model.Owner.StaticData.SuperpowerId;
                _model.CurrentAction = _gameActionFactory.Create(senderId, _setupTime, GameActionType.Spawn, false);
            }
            _model.CurrentAction.SubscribeToStateCompleted(_ => SetStage(OrbitalWeaponStage.Attack)).AddTo(_subscriptions);
            _model.CurrentAction.SubscribeToState(GameActionState.Cancelled, _ => _model.Dispose()).AddTo(_subscriptions);
        }

        private void SetupAttackStage()
        {
            int missilesCount = _attacksCount + _decoysCount;
            // Asks for one site per missile, for example 3 attacks plus 2 decoys gives 5 sites.
            var targets = _targetSelector.SelectStrikeSites(_model, missilesCount, _missilesRange);
            // With no sites nothing is queued and the trident is removed at once.
            if (targets.Count == 0)
            {
                _model.Dispose();
                return;
            }
            // Builds a frame at the elevation point whose forward axis points away from the globe
            // centre, with any perpendicular up. The matrix maps the baked spawn points into world
            // space.
            var forward = _model.ElevationTarget.normalized;
            var up = forward.PickOrthogonal();
            var rotation = Quaternion.LookRotation(forward, up);
            var matrix = Matrix4x4.TRS(_model.ElevationTarget, rotation, Vector3.one);
            // missileIndex runs down while index runs up. With 3 missiles left, missileIndex 2, 1,
            // 0 gives index 0, 1, 2, and adjustedIndex reads ShootingOrder[2], [1], [0]. The
            // selector must return more sites than the largest index used.
            for (int missileIndex = _model.MissilesLeft - 1; missileIndex >= 0; missileIndex--)
            {
                int adjustedIndex = _model.ShootingOrder[missileIndex];
                int index = _model.MissilesLeft - missileIndex - 1;
                Vector4 point = _bakedData.SpawnPoints[index].Point;
                // Setting w to 1 makes the matrix apply its translation, not just its rotation.
                point.w = 1;
                Quaternion orientation = _bakedData.SpawnPoints[index].Orientation;
                _attacksQueue.Enqueue(new AttackQueueItem(
                                          matrix * point,
                                          targets[adjustedIndex],
                                          rotation * orientation * Vector3.forward,
                                          adjustedIndex < _attacksCount ? _trueStrikeData : _decoyStrikeData));
            }
            // The handler receives updates only from this point, so OnUpdate never runs before the
            // queue is filled.
            _loopManager.SubscribeTimeDependant(this);
        }
        
        private IGameAction CreateTridentRocket()
        {
            int senderId = _model.Owner.StaticData.SuperpowerId;
            // The rocket carries one Attack action lasting the flight time; completing that action
            // ends the Flight stage.
            GameActionInitializationData[] data = { new(senderId, _flightTime, GameActionType.Attack) };
            var launchData = new LaunchData(
                _model.Owner.Capital.Country.Position,
                _model.FlightTarget,
                senderId,
                _rocketData,
                GameActionState.Cancelled,
                data);
            // Only the rocket's action is kept; the handler tracks the flight through it.
            return _rocketLauncher.Launch(launchData).Action;
        }

        public void Dispose()
        {
            // Called from the model's Disposing event, so it releases the current stage listeners
            // and stops updates.
            for (int i = 0; i < _subscriptions.Count; i++)
            {
                _subscriptions[i].Dispose();
            }
            _loopManager.UnsubscribeTimeDependant(this);
        }
    }
}
