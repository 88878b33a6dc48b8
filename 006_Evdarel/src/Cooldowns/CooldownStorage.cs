/*
 * Keeps serialized cooldown entities, creating a presenter for each one through the injected
 * factory.
 */
using Ralvevik.MVRP.Serialization;

namespace Evdarel.Cooldowns
{
	public class CooldownStorage : SerializedEntitiesStorage<ICooldown, CooldownModel, CooldownReactivePresenter>
	{
		public CooldownStorage(CooldownReactivePresenterFactory presenterFactory) : base(presenterFactory)
		{
		}
	}
}
