/*
 * Helpers that drive a solar laser attack over time. GroundBurnHandle, RotationHandle and
 * TearDownHandle each register with the loop manager for time-dependent updates when constructed
 * and unregister on Dispose. DummyLaser freezes a laser's geometry with its own attack time, so
 * TearDownHandle moves the view from that copy instead of the live laser. LaserOffender is a
 * minimal offender whose constructor sets only an owner id and offender data.
 */
using System;
using Ralvevik.BlindTime.Update.Listeners;
using Ralvevik.BlindTime.Update.Managers;
using Ralvevik.MVRP.Model;
using Ralvevik.MVRP.Serialization;
using Evdarel.Application;
using Evdarel.Easings;
using Evdarel.GameActions;
using Evdarel.Rockets;
using Evdarel.Rockets.Offenders;
using Evdarel.Superpowers;
using Evdarel.VisualEffects.GlobeEffects;
using UnityEngine;

namespace Evdarel.Superweapons.SolarLaser.Utilities
{
    /// <summary>
    /// Copies only the four geometry values from the given laser; Owner, Stage, FlightTarget and
    /// CurrentAction stay at their defaults.
    /// </summary>
    public class DummyLaser : NullModel, ISolarLaser
    {
        public Vector3 StartPosition { get; set; }
        public float TargetAltitude { get; }
        public float AttackLength { get; }
        public Vector3 Target { get; }
        public float AttackTime { get; }

        public DummyLaser(ISolarLaser laser, float attackTime)
        {
            AttackTime = attackTime;
            StartPosition = laser.StartPosition;
            Target = laser.Target;
            TargetAltitude = laser.TargetAltitude;
            AttackLength = laser.AttackLength;
        }

        public ISuperpower Owner { get; }
        public Vector3 FlightTarget { get; set; }
        public OrbitalWeaponStage Stage { get; set; }
        public IGameAction CurrentAction { get; set; }
    }

    /// <summary>
    /// Only OwnerId and OffenderData are set by the constructor; every other member keeps its
    /// default until assigned.
    /// </summary>
    public class LaserOffender : NullModel, IOffender
    {
        public Vector3 Destination { get; set; }
        public int OwnerId { get; }
        public DamageDictionary DamageDistribution { get; set; }
        public OffenderData OffenderData { get; }

        public LaserOffender(int ownerId, OffenderData offenderData)
        {
            OwnerId = ownerId;
            OffenderData = offenderData;
        }

        public int Level { get; }
        public GameActionState CrashState { get; }
        public Vector3 Origin { get; set; }
        public Easing Trajectory { get; set; }
        public float HitPoints { get; set; }
        public IGameAction Action { get; set; }
    }

    public class GroundBurnHandle : IDisposable, IUpdateable
    {
        private readonly ILoopManager _loopManager;
        private readonly ImpactPainter _painter;
        private readonly BrushSelection _brush;
        private readonly ISolarLaser _laser;
        private readonly float _damageRadius;
        private readonly float _interval;
        private float _timer;
        public int UpdatePriority => 0;

        public GroundBurnHandle(ILoopManager loopManager, ImpactPainter painter, BrushSelection brush, ISolarLaser laser,
            float damageRadius, float interval)
        {
            _loopManager = loopManager;
            _loopManager.SubscribeTimeDependant(this);

            _painter = painter;
            _brush = brush;
            _laser = laser;
            _damageRadius = damageRadius;
            _interval = interval;
        }

        /// <summary>
        /// Painting happens on the tick after the timer reaches the interval, and that tick's delta
        /// is dropped. With an interval of 0.1 and steady 0.04 ticks, the timer reads 0.04, 0.08
        /// and 0.12, then the fourth tick paints and resets it, so bursts come every four ticks.
        /// </summary>
        public void OnUpdate(float deltaTime)
        {
            if (_timer >= _interval)
            {
                var attackPosition = _laser.GetAttackPosition(_laser.CurrentAction.Progress);
                // The damage radius is converted from degrees to radians before painting; the
                // position comes from the laser's current action progress, so CurrentAction must
                // be set while this handle runs.
                _painter.DrawImpact(attackPosition, _damageRadius * Mathf.Deg2Rad, _brush);
                _timer = 0;
            }
            else
            {
                _timer += deltaTime;
            }
        }

        public void Dispose()
        {
            _loopManager.UnsubscribeTimeDependant(this);
        }
    }

    public class RotationHandle : IUpdateable, IDisposable
    {
        private readonly ILoopManager _loopManager;
        private readonly float _rotationSpeed;
        public float Angle { get; private set; }
        public int UpdatePriority => 0;

        public RotationHandle(ILoopManager loopManager, float rotationSpeed)
        {
            _loopManager = loopManager;
            _rotationSpeed = rotationSpeed;
            _loopManager.SubscribeTimeDependant(this);
        }

        public void OnUpdate(float deltaTime)
        {
            // Angle grows without wrapping: at 30 degrees per second it reads 60 after two
            // seconds.
            Angle += _rotationSpeed * deltaTime;
        }

        public void Dispose()
        {
            _loopManager.UnsubscribeTimeDependant(this);
        }
    }

    public class TearDownHandle : IDisposable, IUpdateable
    {
        private readonly IDisposable _viewDisposable;
        private readonly ILoopManager _loopManager;
        private readonly SolarLaserView _view;
        private readonly DummyLaser _dummyLaser;
        private readonly RotationHandle _rotationHandle;
        /// <summary>
        /// Reciprocal cached once, so each tick multiplies instead of dividing.
        /// </summary>
        private readonly float _attackTimeInv;
        private Action<ISolarLaser, SolarLaserView, float, float> _moveAction;
        private float _progress;

        public int UpdatePriority => 0;

        public TearDownHandle(IDisposable viewDisposable, ILoopManager loopManager, SolarLaserView view,
            DummyLaser dummyLaser, RotationHandle rotationHandle,
            Action<ISolarLaser, SolarLaserView, float, float> moveAction)
        {
            _viewDisposable = viewDisposable;
            _loopManager = loopManager;
            _view = view;
            _dummyLaser = dummyLaser;
            _rotationHandle = rotationHandle;
            _attackTimeInv = 1 / _dummyLaser.AttackTime;
            _moveAction = moveAction;
            // Progress starts at 1, the end of the attack, and keeps rising past it, so the move
            // action is driven beyond the attack: with an AttackTime of 4, a 0.5 second tick gives
            // 1.125.
            _progress = 1;
            _loopManager.SubscribeTimeDependant(this);
        }

        public void Dispose()
        {
            _loopManager.UnsubscribeTimeDependant(this);
            _rotationHandle?.Dispose();
            _viewDisposable.Dispose();
            // Clearing the delegate makes any later OnUpdate call move nothing.
            _moveAction = null;
        }

        public void OnUpdate(float deltaTime)
        {
            _progress += deltaTime * _attackTimeInv;
            _moveAction?.Invoke(_dummyLaser, _view, _progress, _rotationHandle.Angle);
        }
    }
}
