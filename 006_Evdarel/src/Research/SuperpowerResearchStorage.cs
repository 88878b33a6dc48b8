/*
 * Serialized storage for superpower research records, which creates their presenters through the
 * injected superpower research presenter factory.
 */
namespace Evdarel.Research
{
	using Ralvevik.MVRP.Serialization;

	public class SuperpowerResearchStorage : SerializedEntitiesStorage<ISuperpowerResearch, SuperpowerResearchModel, SuperpowerResearchReactivePresenter>
	{
		public SuperpowerResearchStorage(SuperpowerResearchReactivePresenterFactory presenterFactory) : base(presenterFactory)
		{
		}
	}
}
