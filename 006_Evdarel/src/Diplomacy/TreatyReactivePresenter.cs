using Ralvevik.MVRP.Presenter;
using JetBrains.Annotations;
using Zenject;

namespace Evdarel.Diplomacy {
	/// <summary>
	/// Draws the treaty on the diplomacy window, in its first member's colour, until it is disposed.
	/// </summary>
	[UsedImplicitly]
	public class TreatyReactivePresenter : ReactivePresenter<TreatyModel> {
		private readonly TreatyModel _model;
		private readonly DiplomacyWindow _view;

		public TreatyReactivePresenter(TreatyModel model) : base(model) { }

		[Inject]
		public TreatyReactivePresenter(TreatyModel model, DiplomacyWindow view) : base(model) {
			_model = model;
			_view = view;
		}

		protected override void BindDataSourceImpl(TreatyModel model) {
			if (model.ParticipatingPowers.Count > 0) _view?.SetupTreaty(model, model.ParticipatingPowers[0].StaticData.Color);
		}

		protected override void DisposeImpl() => _view?.RemoveTreaty(_model);
	}
}
