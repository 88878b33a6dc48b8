using Ralvevik.MVRP.Presenter;
using JetBrains.Annotations;

namespace Evdarel.Diplomacy {
	[UsedImplicitly]
	public class TalksReactivePresenter : ReactivePresenter<TalksModel> {
		public TalksReactivePresenter(TalksModel model) : base(model) { }
		protected override void BindDataSourceImpl(TalksModel model) { }
	}
}
