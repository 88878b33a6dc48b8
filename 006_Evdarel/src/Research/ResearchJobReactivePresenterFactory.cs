/*
 * Produces research job presenters; all behaviour comes from the generic base.
 */
namespace Evdarel.Research
{
	using Ralvevik.MVRP.Presenter;

	public sealed class ResearchJobReactivePresenterFactory : ReactivePresenterFactory<ResearchJobModel, ResearchJobReactivePresenter>
	{
	}
}
