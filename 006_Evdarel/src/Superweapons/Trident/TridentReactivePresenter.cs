/*
 * Shows a trident once a view factory becomes available. It takes a pooled dummy view and keeps it
 * hidden during Flight. It wires game-action effects and reacts to each stage change. In Setup it
 * drives the ascent from the action's progress, and in Attack it snaps to the final altitude and
 * reports each shot. Disposal hands the pooled view back through its disappear routine.
 */
using System;
using Ralvevik.BlindUtilities.DataUtilities;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.MVRP.Presenter;
using Evdarel.GameActions;
using Evdarel.Rockets;
using Evdarel.Rockets.Effects;
using Evdarel.Utilities;
using JetBrains.Annotations;
using UniRx;
using Zenject;

namespace Evdarel.Superweapons.Trident
{
    [UsedImplicitly]
    public class TridentReactivePresenter : ReactivePresenter<TridentModel>
    {
        private readonly WeaponViewRepository _viewRepository;

        private IDisposable _viewDisposable;
        private TridentView _view;

        /// <summary>
        /// Leaves the view repository null; only the injected constructor can bind.
        /// </summary>
        public TridentReactivePresenter(TridentModel model) : base(model) { }
        
        [Inject]
        public TridentReactivePresenter(TridentModel model, WeaponViewRepository viewRepository) : this(model)
        {
            _viewRepository = viewRepository.AssertNotNull();
        }

        protected override void BindDataSourceImpl(TridentModel model)
        {
            // All view setup waits until the repository supplies a factory, so _view exists in
            // every callback below.
            _viewRepository.Subscribe(factory =>
            {
                MakeView(factory);
                model.GetProperty<IGameAction>(nameof(TridentModel.CurrentAction))
                     .Subscribe(action =>
                                {
                                    // Runs again for each new current action, such as the Spawn
                                    // action that replaces the flight rocket.
                                    EffectsHelper.SetupSuperweaponEffects(_view, action, Subscriptions);
                                })
                     .AddTo(Subscriptions);

                // Holds only the current stage's listeners, so entering Attack can drop the Setup
                // progress listener.
                var stageSubscriptions = new CompositeDisposable();
                var stageProperty = model.GetProperty<OrbitalWeaponStage>(nameof(TridentModel.Stage));
                // Only the first non-Flight stage shows the view; later stage changes do not
                // toggle it again.
                stageProperty.Where(stage => stage != OrbitalWeaponStage.Flight)
                             .First()
                             .Subscribe(_ => _view.gameObject.SetActive(true))
                             .AddTo(Subscriptions);
                stageProperty.Where(stage => stage == OrbitalWeaponStage.Setup)
                             .Subscribe(_ => OnTridentSetup(model, stageSubscriptions))
                             .AddTo(Subscriptions);
                stageProperty.Where(stage => stage == OrbitalWeaponStage.Attack)
                             .Subscribe(_ =>
                                        {
                                            // Clear disposes the Setup progress subscription, so
                                            // it stops moving the view before the attack pose is
                                            // set.
                                            stageSubscriptions.Clear();
                                            OnTridentAttack(model, stageSubscriptions);
                                            // Ties the stage listeners to the presenter's
                                            // lifetime, so they are disposed with it.
                                            stageSubscriptions.AddTo(Subscriptions);
                                        })
                             .AddTo(Subscriptions);
            });
        }

        private void OnTridentSetup(TridentModel model, CompositeDisposable subscriptions)
        {
            _view.SetExhaustEnabled(true);
            // Progress from 0 to 1 of the Spawn action moves the view from the flight point to the
            // elevation point.
            model.CurrentAction.GetProperty<float>(nameof(IGameAction.Progress))
                 .Subscribe(progress => _view.Ascend(model.FlightTarget, model.ElevationTarget, progress))
                 .AddTo(subscriptions);
        }

        private void OnTridentAttack(TridentModel model, CompositeDisposable subscriptions)
        {
            // Forces the fully ascended pose, covering a restore straight into Attack where no
            // Setup progress arrived.
            _view.Ascend(model.FlightTarget, model.ElevationTarget, 1f);
            _view.SetExhaustEnabled(false);
            model.GetProperty<int>(nameof(TridentModel.MissilesLeft))
                 .Subscribe(missilesLeft => _view.OnRocketShot(missilesLeft))
                 .AddTo(subscriptions);
        }

        private void MakeView(IFactory<WeaponTypeLevel, MonoDisposablePoolItem> factory)
        {
            // Trident views come from the pool under the dummy weapon type.
            MonoDisposablePoolItem viewPoolItem = factory.Create(new(WeaponType.Trident_DUMMY));
            _viewDisposable = viewPoolItem;
            _view = viewPoolItem.GetComponent<TridentView>();
            // Hidden until the stage leaves Flight.
            _view.gameObject.SetActive(false);
        }
        
        protected override void DisposeImpl()
        {
            // The view is only set once a factory has arrived, hence the null check; Disappear
            // receives the pool item to release.
            if (_view != null)
                _view.Disappear(_viewDisposable);
        }
    }
}
