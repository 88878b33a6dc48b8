/*
 * Plain, non-serialized storage for area-of-effect handlers, which creates their presenters
 * through the injected handler presenter factory.
 */
namespace Evdarel.Rockets.AreaOfEffect
{
	using Ralvevik.MVRP.Storage;

	public class AreaOfEffectHandlerStorage : EntitiesStorage<IAreaOfEffectHandler, AreaOfEffectHandlerModel, AreaOfEffectHandlerReactivePresenter>
	{
		public AreaOfEffectHandlerStorage(AreaOfEffectHandlerReactivePresenterFactory presenterFactory) : base(presenterFactory)
		{
		}
	}
}
