/*
 * Stores solar laser entities as ISolarLaser, passing the presenter factory to the shared storage
 * base.
 */
using Ralvevik.MVRP.Serialization;

namespace Evdarel.Superweapons.SolarLaser
{
	public class SolarLaserStorage : SerializedEntitiesStorage<ISolarLaser, SolarLaserModel, SolarLaserReactivePresenter>
	{
		public SolarLaserStorage(SolarLaserReactivePresenterFactory presenterFactory) : base(presenterFactory)
		{
		}
	}
}
