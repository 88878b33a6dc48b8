/*
 * Only the injected constructor sets the view, and with the single-argument one BindDataSourceImpl
 * returns at once.
 */
using Ralvevik.MVRP.Presenter;
using Ralvevik.MVRP.Storage;
using Evdarel.Game.Session;
using JetBrains.Annotations;
using UniRx;
using Zenject;

namespace Evdarel.Diplomacy {
	/// <summary>
	/// Shows the local player's talks on the diplomacy window: both powers, then the progress, until they end.
	/// </summary>
	[UsedImplicitly]
	public class TalksReactivePresenter : ReactivePresenter<TalksModel> {
		private readonly DiplomacyWindow _view;
		private readonly ISingletonStorage<IGameSession> _session;
		/// <summary>
		/// Set once StartNegotiations has run, so that disposal hides the widget only for talks the
		/// local power took part in.
		/// </summary>
		private bool _shown;

		public TalksReactivePresenter(TalksModel model) : base(model) { }

		[Inject]
		public TalksReactivePresenter(TalksModel model, DiplomacyWindow view, ISingletonStorage<IGameSession> session) : base(model) {
			_view = view;
			_session = session;
		}

		protected override void BindDataSourceImpl(TalksModel model) {
			if (_view == null) return;
			int local = _session.Value.GetPlayerSuperpowerId();
			// Talks between two other powers are ignored.
			if (model.Initiator.StaticData.SuperpowerId != local && model.Receiver.StaticData.SuperpowerId != local) return;
			_shown = true;
			// Example: local id 2, initiator 2 and receiver 5 give other = 5.
			var other = model.Initiator.StaticData.SuperpowerId == local ? model.Receiver : model.Initiator;
			_view.StartNegotiations(local, other.StaticData.SuperpowerId);
			// Each change of the action's Progress value is passed to UpdateProgress.
			model.Progress.GetProperty<float>(nameof(model.Progress.Progress)).Subscribe(_view.UpdateProgress).AddTo(Subscriptions);
		}

		protected override void DisposeImpl() {
			if (_shown) _view.EndNegotiations();
		}
	}
}
