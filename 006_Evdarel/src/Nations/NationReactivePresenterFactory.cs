using Ralvevik.MVRP.Presenter;

namespace Evdarel.Nations
{
	/// <summary>
	/// Creates a presenter for each nation model.
	/// </summary>
	public sealed class NationReactivePresenterFactory : ReactivePresenterFactory<NationModel, NationReactivePresenter>
	{
	}
}
