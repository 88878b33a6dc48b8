using Ralvevik.MVRP.Serialization;
using Evdarel.Serialization;

namespace Evdarel.Nations
{
	/// <summary>
	/// Holds nations and pairs each with its reactive presenter.
	/// </summary>
	public class NationStorage : SerializedEntitiesStorage<INation, NationModel, NationReactivePresenter>
	{
		public NationStorage(NationReactivePresenterFactory presenterFactory) : base(presenterFactory) { }
	}
}
