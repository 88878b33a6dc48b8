/*
 * Stores grudge entities, handing the grudge presenter factory to the base serialized storage.
 */
using Ralvevik.MVRP.Serialization;

namespace Evdarel.Bots.Grudges
{
	public class GrudgeStorage : SerializedEntitiesStorage<IGrudge, GrudgeModel, GrudgeReactivePresenter>
	{
		public GrudgeStorage(GrudgeReactivePresenterFactory presenterFactory) : base(presenterFactory)
		{

		}
	}
}
