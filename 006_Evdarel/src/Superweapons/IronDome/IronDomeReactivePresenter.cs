/*
 * Shows one Iron Dome model in the scene once the view factory promise resolves. It spawns the
 * dome view at the area's center, builds a slightly larger trigger area, and hooks effects, spawn
 * and despawn animations and attacks to the model. Each target added to the model's Targets is
 * passed to the view with its current trajectory position and one shared shoot command. The
 * presenter creates that command the first time the model raises ShootCommandSet. The trigger area
 * keeps a count of the offenders inside it, enabling the view's SAMs when the count goes from zero
 * to one and disabling them when it returns to zero.
 */
using System;
using System.IO;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.MVRP.Command;
using Ralvevik.MVRP.Model;
using Ralvevik.MVRP.Presenter;
using Evdarel.AsyncLoading;
using Evdarel.Game;
using Evdarel.GameActions;
using Evdarel.Rockets;
using Evdarel.Rockets.AreaOfEffect;
using Evdarel.Rockets.Effects;
using Evdarel.Rockets.Offenders;
using Evdarel.Superweapons.KaliStorm;
using Evdarel.Utilities;
using Evdarel.Utilities.Logging;
using JetBrains.Annotations;
using UniRx;
using UnityEngine;
using Zenject;

namespace Evdarel.Superweapons.IronDome
{
    [UsedImplicitly]
    public class IronDomeReactivePresenter : ReactivePresenter<IronDomeModel>
    {
        /// <summary>
        /// The trigger area is 10% wider than the dome's area; e.g. an angle radius of 0.5 becomes
        /// 0.55, so the SAMs are enabled a little before offenders reach the dome's area.
        /// </summary>
        private const float ANIMATION_TRIGGER_AREA_RADIUS_MULTIPLIER = 1.1f;
        
        private readonly AreaOfEffectFactory _animationTriggerAreaFactory;
        private readonly AreaOfEffectHandlerFactory _aoeHandlerFactory;
        private readonly IPromise<IFactory<WeaponTypeLevel, MonoDisposablePoolItem>> _viewFactory;
        
        /// <summary>
        /// Number of offenders now inside the animation trigger area; only its changes to and from
        /// zero switch the SAMs.
        /// </summary>
        private int _offendersInAnimationRange;
        private IDisposable _viewDisposable;
        private IronDomeView _view;
        private ShootTargetCommand _shootTargetCommand;
        
        public IronDomeReactivePresenter(IronDomeModel model) : base(model)
        {
        }

        [Inject]
        public IronDomeReactivePresenter(
            IronDomeModel model,
            IPromise<IFactory<WeaponTypeLevel, MonoDisposablePoolItem>> viewFactory,
            AreaOfEffectFactory animationTriggerAreaFactory,
            AreaOfEffectHandlerFactory aoeHandlerFactory
        ) : base(model)
        {
            _viewFactory = viewFactory.AssertNotNull();
            _aoeHandlerFactory = aoeHandlerFactory.AssertNotNull();
            _animationTriggerAreaFactory = animationTriggerAreaFactory.AssertNotNull();

            // Subscribed at construction; the handler removes itself after its first call.
            model.ShootCommandSet += OnShootCommandSet;
        }

        protected override void BindDataSourceImpl(IronDomeModel model)
        {
            // All view work waits until the view factory is available, and the subscription is
            // added to Subscriptions with the presenter's others.
            _viewFactory.Subscribe(
                factory =>
                {
                    MakeView(factory, model.AreaOfEffect.Center);
                    MakeAnimationTriggerArea(model);
                    
                    // Effects are set up again each time the area's Action property emits.
                    model.AreaOfEffect.Cast<IModel>().GetProperty<IGameAction>("Action").Subscribe(
                        action => EffectsHelper.SetupSuperweaponEffects(_view, action, Subscriptions)).AddTo(Subscriptions);

                    // The spawn animation lasts as long as the Construct phase; the despawn
                    // animation starts when the Deconstruct phase becomes active, runs for its
                    // duration, and is given the pooled view item.
                    _view.PlaySpawnAnimation(model.AreaOfEffect.Action.WhenType(GameActionType.Construct).Duration);
                    var despawnAction = model.AreaOfEffect.Action.WhenType(GameActionType.Deconstruct);
                    despawnAction.Cast<IModel>().GetProperty<bool>("IsActive")
                        .IsTrue()
                        .Subscribe(_ => _view.PlayDespawnAnimation(despawnAction.Duration, _viewDisposable))
                        .AddTo(Subscriptions);

                    // Only additions trigger attacks; the add event's index is passed to the view
                    // with the target.
                    model.GetCollection<IOffender>("Targets")
                        .ObserveAdd()
                        .Subscribe(evt => AttackTarget(evt.Index, evt.Value))
                        .AddTo(Subscriptions);
                }
            ).AddTo(Subscriptions);
        }

        private void AttackTarget(int index, IOffender target)
        {
            // With no shoot command the attack is skipped with a warning, and that target is not
            // tried again.
            if (_shootTargetCommand == null)
            {
                BlindLog.Warning("Shoot command wasn't set when tried to attack");
                return;
            }
            
            // Aims at where the offender is now, by sampling its trajectory at its action's
            // current progress.
            var position = target.Trajectory.Sample(target.Action.Progress);
            // All attacks share one command instance, so each attack overwrites Target before the
            // view receives the command.
            _shootTargetCommand.Target = target;
            
            _view.ShootAtTarget(index, position, _shootTargetCommand);
        }
        
        private void OnOffenderEnterAnimationRange()
        {
            // Pre-increment means only the first offender to enter (count 0 to 1) enables the
            // SAMs; later ones only raise the count.
            if (++_offendersInAnimationRange == 1)
                _view.EnableSams();
        }
        
        private void OnOffenderExitAnimationRange()
        {
            // Only the last offender to leave (count 1 to 0) disables the SAMs.
            if (--_offendersInAnimationRange == 0)
                _view.DisableSams();
        }

        private void OnShootCommandSet(IronDomeModel model)
        {
            // Unsubscribing makes this run once; the presenter ignores any later ShootCommand
            // assignment.
            model.ShootCommandSet -= OnShootCommandSet;
            // The area's owner is passed as the command's superpower id.
            _shootTargetCommand = new ShootTargetCommand(model.ShootCommand, model.AreaOfEffect.Owner);
        }

        private void MakeView(
            IFactory<WeaponTypeLevel, MonoDisposablePoolItem> factory,
            Vector3 aoeCenter
        )
        {
            var viewItem = factory.Create(new WeaponTypeLevel(WeaponType.IronDome, 0));
            _view = viewItem.GetComponent<IronDomeView>();
                
            var viewTransform = _view.transform;
            // Points the view's up axis from the world origin through the area center, then places
            // the view at that center.
            viewTransform.up = aoeCenter.normalized;
            viewTransform.position = aoeCenter;
            
            // Kept so that it can be handed to the despawn animation.
            _viewDisposable = viewItem;
        }

        private void MakeAnimationTriggerArea(IronDomeModel model)
        {
            var aoe = model.AreaOfEffect;
            // Uses the dome area's owner, center and action, so only the radius differs.
            var animationArea = _animationTriggerAreaFactory.Create(
                aoe.Owner,
                AreaOfEffectType.IronDome,
                aoe.Center,
                aoe.AngleRadius * ANIMATION_TRIGGER_AREA_RADIUS_MULTIPLIER,
                aoe.Action
            );
            var handler = _aoeHandlerFactory.Create(animationArea.Owner, animationArea.Type);
            
            handler.EnterHandler = new ConfigurableCommand<IOffender>(_ => OnOffenderEnterAnimationRange());
            handler.LeaveHandler = new ConfigurableCommand<IOffender>(_ => OnOffenderExitAnimationRange());
            animationArea.Handlers.Add(handler);
        }

        /// <summary>
        /// Wraps the model's shoot command so that a Vector3 Value is sent together with the
        /// current Target and the superpower id.
        /// </summary>
        private class ShootTargetCommand : Command<Vector3>
        {
            public IOffender Target { get; set; }
            
            private readonly int _superpowerId;
            private readonly ICommand<IronDomeShootPayload> _shootCommand;

            public ShootTargetCommand(
                ICommand<IronDomeShootPayload> shootCommand,
                int superpowerId
            )
            {
                _shootCommand = shootCommand;
                _superpowerId = superpowerId;
            }

            /// <summary>
            /// The command cannot execute until a target has been set.
            /// </summary>
            public override bool CanExecute() => Target != null;

            protected override void ExecuteImpl()
            {
                _shootCommand.Execute(new IronDomeShootPayload(Value, Target, _superpowerId));
            }
        }
    }
}
