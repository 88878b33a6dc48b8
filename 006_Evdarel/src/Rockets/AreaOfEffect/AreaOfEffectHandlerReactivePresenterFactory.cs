/*
 * Produces area-of-effect handler presenters; all behaviour comes from the generic base.
 */
namespace Evdarel.Rockets.AreaOfEffect
{
	using Ralvevik.MVRP.Presenter;

	public sealed class AreaOfEffectHandlerReactivePresenterFactory : ReactivePresenterFactory<AreaOfEffectHandlerModel, AreaOfEffectHandlerReactivePresenter>
	{
	}
}
