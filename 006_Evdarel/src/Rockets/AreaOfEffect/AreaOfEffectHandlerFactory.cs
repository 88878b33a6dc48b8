/*
 * Creates area-of-effect handler models from an int and an effect type, through a model factory
 * base that is not the serializable one.
 */
namespace Evdarel.Rockets.AreaOfEffect
{
	using Ralvevik.MVRP.Model;
	using Ralvevik.MVRP.Storage;
	
	public class AreaOfEffectHandlerFactory : ModelFactory<IAreaOfEffectHandler, AreaOfEffectHandlerModel, int, AreaOfEffectType>
	{
		public AreaOfEffectHandlerFactory(IEntitiesStorage<IAreaOfEffectHandler> storage) : base(storage)
		{
		}
	}
}
