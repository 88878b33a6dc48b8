/*
 * Serialized storage for areas of effect, which creates their presenters through the injected area
 * presenter factory.
 */
namespace Evdarel.Rockets.AreaOfEffect
{
	using Ralvevik.MVRP.Serialization;

	public class AreaOfEffectStorage : SerializedEntitiesStorage<IAreaOfEffect, AreaOfEffectModel, AreaOfEffectReactivePresenter>
	{
		public AreaOfEffectStorage(AreaOfEffectReactivePresenterFactory presenterFactory) : base(presenterFactory)
		{
		}
	}
}
