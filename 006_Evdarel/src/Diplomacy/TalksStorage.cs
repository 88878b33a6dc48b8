/*
 * Storage of talks models whose presenters come from the factory it is given.
 */
using Ralvevik.MVRP.Storage;

namespace Evdarel.Diplomacy {
	public class TalksStorage : EntitiesStorage<ITalks, TalksModel, TalksReactivePresenter> {
		public TalksStorage(TalksReactivePresenterFactory presenterFactory) : base(presenterFactory) { }
	}
}
