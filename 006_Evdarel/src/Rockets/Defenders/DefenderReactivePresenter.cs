/*
 * Creates the rocket view for a defender model once the asynchronously loaded view factory
 * arrives, then follows the model's Action stream to attach effects and watch the current action.
 * When that action is disposed the presenter disposes itself, which disposes the view and drops
 * the hook.
 */
using Ralvevik.MVRP.Model;
using Ralvevik.MVRP.Presenter;
using Evdarel.AsyncLoading;
using Evdarel.Easings;
using Evdarel.Rockets.Effects;
using Evdarel.Rockets.View;
using JetBrains.Annotations;
using UniRx;
using Zenject;
using static Ralvevik.BlindUtilities.DebugUtilities.BlindAssertions;

namespace Evdarel.Rockets.Defenders {
  [UsedImplicitly]
  public class DefenderReactivePresenter : ReactivePresenter<DefenderModel> {
    [Inject]
    public
        DefenderReactivePresenter(
          IPromise<IFactory<int, WeaponTypeLevel, Easing, RocketView>> rocketFactory
        , DefenderModel model) : this(model) {
      _rocketFactory = rocketFactory.AssertNotNull();
    }

    protected override void BindDataSourceImpl(DefenderModel model) {
      // Nothing happens until the promise resolves; the view is made before the Action stream is
      // subscribed, so effect setup sees the created view.
      _rocketFactory.Subscribe(
          viewFactory =>
          {
            MakeView(viewFactory, model);
            model.StreamFor(nameof(DefenderModel.Action))
                .Subscribe(
                  action =>
                  {
                    OnActionChanged(action);
                    EffectsHelper.SetupDefenderEffects(_rocketView, action, model, Subscriptions);
                  }
               ).AddTo(Subscriptions);
          }
       )
          .AddTo(Subscriptions);
    }

    private void OnActionChanged(GameActions.IGameAction action) {
      // Moves the Disposing hook from the previous action to the new one, so only the latest
      // action can end this presenter; a null action leaves none hooked.
      if (_lastAction != null) {
        _lastAction.Disposing -= OnActionDisposing;
      }

      _lastAction = action;

      if (_lastAction != null) {
        _lastAction.Disposing += OnActionDisposing;
      }
    }

    private void OnActionDisposing(IModel action) {
      // Unhooking before Dispose means the handler cannot run a second time.
      if (_lastAction != null) {
        _lastAction.Disposing -= OnActionDisposing;
      }

      Dispose();
    }

    protected override void DisposeImpl() {
      if (_rocketView != null) {
        _rocketView.Dispose();
      }

      if (_lastAction != null) {
        _lastAction.Disposing -= OnActionDisposing;
      }
    }

    private void MakeView(IFactory<int, WeaponTypeLevel, Easing, RocketView> viewFactory, IDefender model) {
      // The view is chosen by weapon type and level together and is keyed by the model id.
      var weaponType = new WeaponTypeLevel(model.StaticData.Type, model.Level);
      _rocketView = viewFactory.Create(model.Id, weaponType, model.Trajectory);
    }

    private readonly IPromise<IFactory<int, WeaponTypeLevel, Easing, RocketView>> _rocketFactory;
    private RocketView _rocketView;
    private GameActions.IGameAction _lastAction;

    public DefenderReactivePresenter(DefenderModel model) : base(model) { }
  }
}
