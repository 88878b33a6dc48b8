/*
 * Produces area-of-effect presenters; all behaviour comes from the generic base.
 */
namespace Evdarel.Rockets.AreaOfEffect
{
	using Ralvevik.MVRP.Presenter;

	public sealed class AreaOfEffectReactivePresenterFactory : ReactivePresenterFactory<AreaOfEffectModel, AreaOfEffectReactivePresenter>
	{
	}
}
