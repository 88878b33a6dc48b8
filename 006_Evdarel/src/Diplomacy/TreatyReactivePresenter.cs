using Ralvevik.MVRP.Presenter;
using JetBrains.Annotations;

namespace Evdarel.Diplomacy {
	[UsedImplicitly]
	public class TreatyReactivePresenter : ReactivePresenter<TreatyModel> {
		public TreatyReactivePresenter(TreatyModel model) : base(model) { }
		protected override void BindDataSourceImpl(TreatyModel model) { }
	}
}
