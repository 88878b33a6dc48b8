/*
 * Produces superpower research presenters; all behaviour comes from the generic base.
 */
namespace Evdarel.Research
{
	using Ralvevik.MVRP.Presenter;

	public sealed class SuperpowerResearchReactivePresenterFactory : ReactivePresenterFactory<SuperpowerResearchModel, SuperpowerResearchReactivePresenter>
	{
	}
}
