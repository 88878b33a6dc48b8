/*
 * Serialized storage of treaties whose presenters, made by the given factory, draw them on the
 * diplomacy window.
 */
using Ralvevik.MVRP.Serialization;

namespace Evdarel.Diplomacy {
	public class TreatyStorage : SerializedEntitiesStorage<ITreaty, TreatyModel, TreatyReactivePresenter> {
		public TreatyStorage(TreatyReactivePresenterFactory presenterFactory) : base(presenterFactory) { }
	}
}
