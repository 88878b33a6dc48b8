/*
 * Creates SolarLaserReactivePresenter instances for SolarLaserModel, relying wholly on the
 * inherited factory.
 */
using Ralvevik.MVRP.Presenter;

namespace Evdarel.Superweapons.SolarLaser
{
	public sealed class SolarLaserReactivePresenterFactory : ReactivePresenterFactory<SolarLaserModel, SolarLaserReactivePresenter>
	{
	}
}
