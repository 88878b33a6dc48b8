using System.Linq;
using Ralvevik.MVRP.Presenter;
using Ralvevik.MVRP.Storage;
using Evdarel.Game.Session;
using Evdarel.GlobeInput;
using JetBrains.Annotations;
using UniRx;
using Zenject;

namespace Evdarel.Diplomacy {
	/// <summary>
	/// Gives the diplomacy window the players in turn order and the local power's commands.
	/// </summary>
	[UsedImplicitly]
	public class WorldDiplomacyReactivePresenter : ReactivePresenter<WorldDiplomacyModel> {
		private readonly DiplomacyWindow _view;
		private readonly ISingletonStorage<IGameSession> _session;
		private readonly CancelInputCommand _cancelCommand;
		private readonly AbortTalksCommand _abortCommand;

		public WorldDiplomacyReactivePresenter(WorldDiplomacyModel model) : base(model) { }

		[Inject]
		public WorldDiplomacyReactivePresenter(WorldDiplomacyModel model, DiplomacyWindow view, ISingletonStorage<IGameSession> session,
			CancelInputCommand cancelCommand, AbortTalksCommand abortCommand) : base(model) {
			_view = view;
			_session = session;
			_cancelCommand = cancelCommand;
			_abortCommand = abortCommand;
		}

		protected override void BindDataSourceImpl(WorldDiplomacyModel model) {
			if (_view == null) return;
			var session = _session.Value;
			var powers = session.Players.Select(p => p.Superpower).ToList();
			var local = powers[session.LocalPlayerIndex];
			_view.CancelCommand = _cancelCommand;
			_view.AbortNegotiationsCommand = _abortCommand;
			_view.NegotiateCommand = local.NegotiateCommand;
			_view.LeavePactCommand = local.LeavePactCommand;
			_view.SetParticipatingPowers(powers, session.LocalPlayerIndex);
			foreach (var power in powers) {
				power.GetProperty<bool>("IsAlive").Where(alive => !alive).Subscribe(_ => _view.MarkPowerDead(power)).AddTo(Subscriptions);
			}
		}
	}
}
