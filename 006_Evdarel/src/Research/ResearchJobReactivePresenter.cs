/*
 * Reactive presenter for a research job model. Its data-source binding is empty, so it reacts to
 * no model changes.
 */
namespace Evdarel.Research
{
	using JetBrains.Annotations;
	using Ralvevik.MVRP.Presenter;

	[UsedImplicitly]
	public class ResearchJobReactivePresenter : ReactivePresenter<ResearchJobModel>
	{
		public ResearchJobReactivePresenter(ResearchJobModel model) : base(model)
		{
		}

		protected override void BindDataSourceImpl(ResearchJobModel model)
		{
		}
	}
}
