using System.Collections.Generic;
using System.Linq;
using Ralvevik.MVRP.Presenter;
using Ralvevik.MVRP.Storage;
using Evdarel.Game.Session;
using Evdarel.GlobeInput;
using Evdarel.Superpowers;
using Evdarel.UiImplementation.Windows;
using JetBrains.Annotations;
using UniRx;
using Zenject;

namespace Evdarel.Diplomacy {
	/// <summary>
	/// Gives the diplomacy window the players in turn order and the local power's commands, and the game window's
	/// summary a dot per power in its treaty's colour (the dead last).
	/// </summary>
	[UsedImplicitly]
	public class WorldDiplomacyReactivePresenter : ReactivePresenter<WorldDiplomacyModel> {
		private readonly DiplomacyWindow _view;
		private readonly ISingletonStorage<IGameSession> _session;
		private readonly CancelInputCommand _cancelCommand;
		private readonly AbortTalksCommand _abortCommand;
		private readonly GameWindow _gameWindow;

		public WorldDiplomacyReactivePresenter(WorldDiplomacyModel model) : base(model) { }

		[Inject]
		public WorldDiplomacyReactivePresenter(WorldDiplomacyModel model, DiplomacyWindow view, ISingletonStorage<IGameSession> session,
			CancelInputCommand cancelCommand, AbortTalksCommand abortCommand, GameWindow gameWindow) : base(model) {
			_view = view;
			_session = session;
			_cancelCommand = cancelCommand;
			_abortCommand = abortCommand;
			_gameWindow = gameWindow;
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
			_gameWindow.SummaryWidget.Setup(powers.Count);
			model.GetProperty("Treaties").Stream.Subscribe(_ => UpdateSummary(model, powers)).AddTo(Subscriptions);
			foreach (var power in powers) {
				power.GetProperty<bool>("IsAlive").Where(alive => !alive).Subscribe(_ => { _view.MarkPowerDead(power); UpdateSummary(model, powers); }).AddTo(Subscriptions);
			}
		}

		/// <summary>
		/// Each treaty's living members in a row, in the colour the diplomacy window draws it in; the powers in no
		/// treaty get the widget's default, the dead its dead colour.
		/// </summary>
		private void UpdateSummary(WorldDiplomacyModel model, List<ISuperpower> powers) {
			var colors = model.Treaties.SelectMany(t => t.ParticipatingPowers.Where(p => p.IsAlive).Select(_ => t.ParticipatingPowers[0].StaticData.Color)).ToList();
			_gameWindow.SummaryWidget.UpdateWidget(colors, powers.Count(p => p.IsAlive));
		}
	}
}
