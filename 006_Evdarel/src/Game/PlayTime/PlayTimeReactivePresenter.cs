/*
 * Adds each update tick's delta time to the bound model's play time. Zenject builds it through the
 * constructor marked Inject, which supplies the loop manager. Binding a model stores it and
 * subscribes to the loop, and disposing unsubscribes.
 */
using Ralvevik.BlindTime.Update.Listeners;
using Ralvevik.BlindTime.Update.Managers;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.MVRP.Presenter;
using JetBrains.Annotations;
using Zenject;

namespace Evdarel.Game.PlayTime
{
    /// <summary>
    /// Counts game time into the model: scaled by the game speed and stopped while paused.
    /// </summary>
    [UsedImplicitly]
    public class PlayTimeReactivePresenter : ReactivePresenter<PlayTimeModel>, IUpdateable
    {
        private readonly ILoopManager _loopManager;
        private PlayTimeModel _model;

        public PlayTimeReactivePresenter(PlayTimeModel model) : base(model) { }

        [Inject]
        public PlayTimeReactivePresenter(PlayTimeModel model, ILoopManager loopManager) : this(model)
        {
            _loopManager = loopManager.AssertNotNull();
        }

        public int UpdatePriority => 0;

        /// <summary>
        /// Relies on _model being set: the subscription that makes this fire is made in
        /// BindDataSourceImpl right after the assignment.
        /// </summary>
        public void OnUpdate(float deltaTime) => _model.PlayTime += deltaTime;

        protected override void BindDataSourceImpl(PlayTimeModel model)
        {
            _model = model;
            _loopManager.SubscribeTimeDependant(this);
        }

        /// <summary>
        /// The null check lets a presenter built by the model-only constructor, which sets no loop
        /// manager, still be disposed.
        /// </summary>
        protected override void DisposeImpl() => _loopManager?.UnsubscribeTimeDependant(this);
    }
}
