/*
 * Builds and animates the visual for a solar laser model. Once the weapon view repository provides
 * a factory, it creates a pooled view and wires the model's CurrentAction and Stage streams to it:
 * actions refresh the superweapon effects and Construct actions set up stage views; Setup animates
 * the ascent, Flight hides the view, and Attack shows it, starts ground burning and moves it along
 * the sweep. A rotation handle created on the first stage other than Setup supplies the spin angle
 * used while attacking. On disposal the view either goes through a teardown animation, if the
 * attack began, or is released at once.
 */
using System;
using System.Collections.Generic;
using Evdarel.GameActions;
using Evdarel.Rockets;
using Evdarel.Rockets.Effects;
using Evdarel.Stages;
using Evdarel.Superweapons.SolarLaser.Utilities;
using Evdarel.VisualEffects.GlobeEffects;
using Ralvevik.BlindTime.Update.Managers;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.DataManagement;
using Ralvevik.MVRP.Presenter;
using JetBrains.Annotations;
using UniRx;
using UnityEngine;
using Zenject;

namespace Evdarel.Superweapons.SolarLaser
{
    [UsedImplicitly]
    public class SolarLaserReactivePresenter : ReactivePresenter<SolarLaserModel>
    {
        [NotNull]
        private readonly ImpactPainter _impactPainter;

        /// <summary>
        /// Used to turn TargetAltitude into the beam's height above the surface.
        /// </summary>
        private readonly float _globeRadius;
        
        [NotNull]
        private readonly WeaponViewRepository _viewRepository;
        
        [NotNull]
        private readonly ILoopManager _loopManager;
        /// <summary>
        /// Raw configured DamageRadius and TickInterval, passed to the ground burn effect without
        /// conversion.
        /// </summary>
        private readonly float _damageRadius;
        private readonly float _attackInterval;
        private SolarLaserView _view;
        /// <summary>
        /// The pooled view item, released either directly or through the teardown handle.
        /// </summary>
        private IDisposable _viewDisposable;
        private IDisposable _groundBurnHandle;
        private RotationHandle _rotationHandle;
        /// <summary>
        /// Set only once the attack has started, which DisposeImpl uses to choose the teardown
        /// path.
        /// </summary>
        private DummyLaser _dummyLaser;

        /// <inheritdoc />
        public SolarLaserReactivePresenter(SolarLaserModel model) : base(model) { }

        /// <summary>
        /// Zenject uses this constructor; it chains to the one-argument constructor and then fills
        /// the dependencies.
        /// </summary>
        [Inject]
        public SolarLaserReactivePresenter([NotNull] SolarLaserModel model,
                                           [NotNull] WeaponViewRepository viewRepository,
                                           [NotNull] Globe.IGlobeInfo globeInfo,
                                           [NotNull] ILoopManager loopManager,
                                           [NotNull] ImpactPainter impactPainter,
                                           [NotNull] IDataRepositoryReader dataReader) : this(model)
        {
            _globeRadius = globeInfo.Radius;
            _impactPainter = impactPainter.AssertNotNull();
            _viewRepository = viewRepository.AssertNotNull();
            _loopManager = loopManager.AssertNotNull();
            _damageRadius = dataReader.Read(" SolarLaser", "DamageRadius").GetFloat();
            _attackInterval = dataReader.Read(" SolarLaser", "TickInterval").GetFloat();
        }

        protected override void BindDataSourceImpl(SolarLaserModel model)
        {
            _viewRepository.Subscribe(factory =>
                                      {
                                          // All view wiring happens inside this callback, because
                                          // the view exists only once a factory is available.
                                          MakeView(factory);

                                          IObservable<IGameAction> currentAction =
                                              model.GetProperty<IGameAction>(nameof(ISolarLaser.CurrentAction));
                                          currentAction.Subscribe(action =>
                                                                      {
                                                                          // Effects are set up again for every value
                                                                          // CurrentAction emits.
                                                                          _view.SetupSuperweaponEffects(action, Subscriptions);
                                                                      })
                                                      .AddTo(Subscriptions);
                                          currentAction.Where(action => action?.Type == GameActionType.Construct)
                                                       .Subscribe(action =>
                                                                  {
                                                                      IStageView stageView =
                                                                          _view.GetComponent<IStageView>();
                                                                      stageView?.SetupStages(action);
                                                                  })
                                                       .AddTo(Subscriptions);

                                          // Shared by the Setup ascent and the Attack movement;
                                          // each entry into Attack clears it, and
                                          // CompositeDisposable.Clear disposes what it held, so
                                          // only the latest attack subscriptions stay live.
                                          CompositeDisposable stageSubscriptions = new CompositeDisposable();
                                          IObservable<OrbitalWeaponStage> stage =
                                              model.GetProperty<OrbitalWeaponStage>(nameof(ISolarLaser.Stage));
                                          // First() creates the rotation handle once, on the first
                                          // stage other than Setup; MoveAttacking reads its Angle,
                                          // so it has to exist before attack progress arrives.
                                          stage.Where(s => s != OrbitalWeaponStage.Setup)
                                               .First()
                                               .Subscribe(_ =>
                                                          {
                                                              _rotationHandle = new RotationHandle(_loopManager,
                                                                                                   _view.RotationSpeed);
                                                          })
                                               .AddTo(Subscriptions);
                                          
                                          stage.Where(s => s == OrbitalWeaponStage.Setup)
                                               .Subscribe(_ =>
                                                          {
                                                              OnLaserSetup(model, stageSubscriptions);
                                                          })
                                               .AddTo(Subscriptions);

                                          // Hidden while flying; OnLaserAttack makes it visible
                                          // again.
                                          stage.Where(s => s == OrbitalWeaponStage.Flight)
                                               .Subscribe(_ => { _view.gameObject.SetActive(false); })
                                               .AddTo(Subscriptions);

                                          stage.Where(s => s == OrbitalWeaponStage.Attack)
                                               .Subscribe(_ =>
                                                          {
                                                              stageSubscriptions.Clear();
                                                              OnLaserAttack(model, stageSubscriptions);
                                                              stageSubscriptions.AddTo(Subscriptions);
                                                          })
                                               .AddTo(Subscriptions);

                                      })
                        .AddTo(Subscriptions);
                           

        }

        private void OnLaserSetup(ISolarLaser model, ICollection<IDisposable> subscriptions)
        {
            // Waits for the first Construct action, then for each progress value lifts the view
            // from StartPosition to the same direction at TargetAltitude, keeping one orientation
            // computed up front.
            model.GetProperty<IGameAction>(nameof(ISolarLaser.CurrentAction))
                 .Where(action => action?.Type == GameActionType.Construct)
                 .First()
                 .Subscribe(action =>
                            {
                                Vector3 start = model.StartPosition;
                                Vector3 finish = start.normalized * model.TargetAltitude;
                                Quaternion rotation = GetLaserOrientation(finish, model.FlightTarget);
                                action.GetProperty<float>(nameof(IGameAction.Progress)).Subscribe(progress => { _view.Ascend(start, finish, progress, rotation); }).AddTo(subscriptions);
                            })
                 .AddTo(subscriptions);
        }

        private void OnLaserAttack(ISolarLaser model, ICollection<IDisposable> subscriptions)
        {
            _view.gameObject.SetActive(true);
            // Beam length is the altitude above the globe surface, e.g. altitude 120 over radius
            // 100 gives 20.
            _view.SetupLaserImpact(model.TargetAltitude - _globeRadius);
            // Built with the attack action's Duration; its presence marks that the attack began.
            _dummyLaser = new DummyLaser(model, model.CurrentAction.Duration);
            _groundBurnHandle = new GroundBurnHandle(_loopManager, _impactPainter, _view.ImpactBrush, model,
                                                     _damageRadius, _attackInterval);

            // Each attack progress value repositions the view along the sweep with the current
            // spin angle.
            model.CurrentAction.GetProperty<float>(nameof(IGameAction.Progress)).Subscribe(progress =>
                                                                                           {
                                                                                               MoveAttacking(model,
                                                                                                    _view, progress,
                                                                                                    _rotationHandle
                                                                                                       .Angle);
                                                                                           })
                   .AddTo(subscriptions);
        }

        private static void MoveAttacking(ISolarLaser model, SolarLaserView view, float progress, float rotationAngle)
        {
            // Sampling a point slightly ahead gives the sweep's tangent, used as the view's
            // forward direction.
            Vector3 positionA = model.GetAttackPosition(progress);
            Vector3 positionB = model.GetAttackPosition(progress + 0.0001f);
            Vector3 lookDirection = positionB - positionA;
            // The attack point's direction scaled to TargetAltitude; it is both passed to the view
            // and used as the up hint, so the view faces along the sweep with its up pointing away
            // from the globe centre.
            Vector3 lookUpwards = model.TargetAltitude * positionA.normalized;
            Quaternion lookRotation = Quaternion.LookRotation(lookDirection, lookUpwards);
            view.MoveAttacking(lookUpwards, lookRotation, rotationAngle);
        }

        private void MakeView(IFactory<WeaponTypeLevel, Evdarel.Utilities.MonoDisposablePoolItem> factory)
        {
            // Requests the SolarLaser_DUMMY view type from the pool factory.
            WeaponTypeLevel typeId = new WeaponTypeLevel(WeaponType.SolarLaser_DUMMY);
            Evdarel.Utilities.MonoDisposablePoolItem viewTransform = factory.Create(typeId);
            _view = viewTransform.GetComponent<SolarLaserView>();
            _viewDisposable = viewTransform;
        }

        private static Quaternion GetLaserOrientation(Vector3 initialPosition, Vector3 target)
        {
            // Returns a rotation facing along the tangent plane at initialPosition toward target,
            // with initialPosition as up. distance places a point along target's direction whose
            // projection on initialPosition has the same length, so 'up' comes out perpendicular
            // to initialPosition; e.g. a 60 degree angle and length 10 give distance 20.
            float angle = Vector3.Angle(initialPosition, target) * Mathf.Deg2Rad;
            float distance = initialPosition.magnitude / Mathf.Cos(angle);
            Vector3 up = target.normalized * distance - initialPosition;
            return Quaternion.LookRotation(up, initialPosition);
        }

        /// <inheritdoc />
        protected override void DisposeImpl()
        {
            // Ground burning stops on both paths.
            _groundBurnHandle?.Dispose();
            // Teardown animation only runs if the attack started; otherwise the view and rotation
            // handle are released directly.
            if (!(_dummyLaser is null))
            {
                // On this path the view and rotation handle are not disposed here; they go to the
                // teardown handle together with the dummy laser and MoveAttacking.
                TearDownHandle tearDownHandle =
                    new TearDownHandle(_viewDisposable,
                                       _loopManager,
                                       _view,
                                       _dummyLaser,
                                       _rotationHandle,
                                       MoveAttacking);
                _view.Disappear(tearDownHandle);
            }
            else
            {
                _rotationHandle?.Dispose();
                _viewDisposable?.Dispose();
            }
        }
    }
}
