/*
 * Drives the rocket view for one offender model. Binding waits for the rocket view factory
 * promise; when it resolves, it creates the view and sub-presenter. From then on it keeps the view
 * in step with the model's action and trajectory, with the session's PossibleDefendTargets
 * collection for the defend marker, and with the player's Trajectories effect flag. Subscriptions
 * made inside that callback go into the presenter's Subscriptions. Disposal tears down the view,
 * the sub-presenter and the Disposing hook on _lastAction, and OnActionDisposing disposes the
 * whole presenter.
 */
using System;
using Ralvevik.MVRP.Model;
using Ralvevik.MVRP.Presenter;
using Ralvevik.MVRP.Storage;
using Evdarel.AsyncLoading;
using Evdarel.Easings;
using Evdarel.Game.Session;
using Evdarel.GameActions;
using Evdarel.Rockets.Effects;
using Evdarel.Rockets.View;
using Evdarel.Session;
using Evdarel.Stages;
using Evdarel.Superpowers;
using Evdarel.Trajectories;
using Evdarel.VisualEffects.GlobeEffects;
using Evdarel.VisualUtilities;
using JetBrains.Annotations;
using UnityEngine;
using UniRx;
using Zenject;
using Ralvevik.BlindUtilities.DebugUtilities;

namespace Evdarel.Rockets.Offenders
{
    using Research.Effects;

    [UsedImplicitly]
    public partial class OffenderReactivePresenter : ReactivePresenter<OffenderModel>
    {
        private readonly ISingletonStorage<IGameSession> _session;
        private readonly IPromise<IFactory<int, WeaponTypeLevel, Easing, RocketView>> _rocketFactory;
        private readonly ImpactPainter _impactPainter;
        private readonly OffenderSubReactivePresenterProvider _subPresenterProvider;
        private readonly ISuperpower _playerSuperpower;

        private RocketView _rocketView;
        private IGameAction _lastAction;
        private IDisposable _subPresenter;
        private CompositeDisposable _actionSubscriptions;

        public OffenderReactivePresenter(OffenderModel model)
                      : base(model)
        {
        }
        
        /// <summary>
        /// The player's superpower is resolved once here, as the first stored superpower whose id
        /// matches the session's selection; later selection changes aren't seen.
        /// </summary>
        [Inject]
        public OffenderReactivePresenter(IPromise<IFactory<int, WeaponTypeLevel, Easing, RocketView>> rocketFactory, 
                                         ITrajectorizationStrategy trajectorizationStrategy,
                                         ISingletonStorage<IGameSession> gameSession, 
                                         ISingletonStorage<ISession> session,
                                         IEntitiesStorage<ISuperpower> powersStorage,
                                         ImpactPainter impactPainter,
                                         OffenderSubReactivePresenterProvider subPresenterProvider, 
                                         [NotNull] OffenderModel model)
                        : this(model)
        {
            // _session keeps the game session; the ISession argument is used only for the
            // superpower lookup below.
            _session = gameSession.AssertNotNull();
            _rocketFactory = rocketFactory.AssertNotNull();
            _impactPainter = impactPainter.AssertNotNull();
            _subPresenterProvider = subPresenterProvider.AssertNotNull();
            _playerSuperpower = powersStorage.FirstOrDefault
            (s => (s.StaticData.SuperpowerId == session.Value.GameSessionDescription.SelectedSuperpower));
        }

        protected override void BindDataSourceImpl(OffenderModel model)
        {
            // Everything below runs only after the factory promise resolves, so _rocketView is
            // null until then. The subscription to the promise itself goes into Subscriptions.
            _rocketFactory.Subscribe(rocketViewFactory => 
            {
                MakeView(rocketViewFactory, model);

                // Falls back to NullStageView when the view has no IStageView, so SetupStages can
                // be called unconditionally.
                var stageView = _rocketView.GetComponent<IStageView>() ?? new NullStageView();

                _subPresenter = _subPresenterProvider.CreateSubReactivePresenter(model, _rocketView);

                // Each action change goes to OnActionChanged, the stage view and the offender
                // effects. EffectsHelper receives Subscriptions so it can register its own
                // subscriptions there.
                Subscriptions.Add(model.GetProperty<IGameAction>(nameof(IOffender.Action))
                                       .Subscribe(action =>
                                        {
                                            OnActionChanged(action, model);
                                            stageView.SetupStages(action);
                                             
                                            EffectsHelper.SetupOffenderEffects(_rocketView, action, model, Subscriptions);
                                        }));
                Subscriptions.Add(model.GetProperty<Easing>(nameof(IOffender.Trajectory))
                                       .Subscribe(t =>
                                        {
                                            _rocketView.Trajectory = t;
                                        }));

                var offenders = _session.Value.GetCollection<IOffender>
                    (nameof(IGameSession.PossibleDefendTargets));
                // The defend marker follows this offender's membership in the game session's
                // PossibleDefendTargets collection, matched by Id.
                var addOffenders = offenders.ObserveAdd()
                                            .Where(offender =>
                                                offender.Value.Id
                                             == model.Id);
                // Removals are mapped to Unit so they can merge with ObserveReset. Resetting the
                // collection hides the marker even though no individual removal is reported.
                var removeOffenders = offenders.ObserveRemove()
                                               .Where(offender => offender.Value.Id == model.Id)
                                               .Select(_ => Unit.Default)
                                               .Merge(offenders.ObserveReset());

                Subscriptions.Add(addOffenders.Subscribe(_ =>
                                  {
                                      _rocketView.ShowDefendMarker();
                                  }));
                Subscriptions.Add(removeOffenders.Subscribe(_ =>
                                  {
                                      _rocketView.HideDefendMarker();
                                  }));

                // If the player's Trajectories flag is off, every blackboard change rechecks it
                // and shows the trajectory once it turns on. The subscription stays active
                // afterwards, so later changes call ShowTrajectory again while the flag is true.
                if (!_playerSuperpower.Effects.Get<bool>("Trajectories"))
                {
                    Subscriptions.Add(_playerSuperpower.Effects.Variables.Subscribe(_ =>
                                      {
                                          OnBlackboardModified(_playerSuperpower.Effects);
                                      }));
                }
                else
                {
                    _rocketView.ShowTrajectory();
                }
                

            }).AddTo(Subscriptions);
        }

        /// <summary>
        /// The view, last action, sub-presenter and action subscriptions may still be null if
        /// disposal comes before the promise resolved or before any action was seen, hence the
        /// checks.
        /// </summary>
        protected override void DisposeImpl()
        {
            if (_rocketView != null)
            {
                _rocketView.Dispose();
            }

            if (_lastAction != null)
            {
                _lastAction.Disposing -= OnActionDisposing;
            }

            _subPresenter?.Dispose();
            _actionSubscriptions?.Dispose();
        }

        private void OnBlackboardModified(EffectsBlackboard blackboard)
        {
            if (!blackboard.Get<bool>("Trajectories"))
            {
                return;
            }

            _rocketView.ShowTrajectory();
        }
        
        /// <summary>
        /// Keys the view on the offender's weapon type and level and starts it on the model's
        /// current trajectory; the Trajectory subscription keeps it updated afterwards.
        /// </summary>
        private void MakeView(IFactory<int, WeaponTypeLevel, Easing, RocketView> viewFactory, IOffender model)
        {
            var weaponTypeLevel = new WeaponTypeLevel(model.OffenderData.Type, model.Level);
            _rocketView = viewFactory.Create(model.Id, weaponTypeLevel, model.Trajectory);
        }

        /// <summary>
        /// Unhooks itself from the disposing action and then disposes this whole presenter, so the
        /// offender's view goes away with its action.
        /// </summary>
        private void OnActionDisposing(IModel action)
        {
            if (_lastAction != null)
            {
                _lastAction.Disposing -= OnActionDisposing;
            }
            Dispose();
        }
    }
}
