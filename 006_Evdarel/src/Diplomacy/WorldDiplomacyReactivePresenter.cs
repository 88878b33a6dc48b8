using Ralvevik.MVRP.Presenter;
using JetBrains.Annotations;

namespace Evdarel.Diplomacy {
	[UsedImplicitly]
	public class WorldDiplomacyReactivePresenter : ReactivePresenter<WorldDiplomacyModel> {
		public WorldDiplomacyReactivePresenter(WorldDiplomacyModel model) : base(model) { }
		protected override void BindDataSourceImpl(WorldDiplomacyModel model) { }
	}
}
