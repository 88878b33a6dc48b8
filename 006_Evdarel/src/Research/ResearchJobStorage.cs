/*
 * Serialized storage for research jobs, which creates their presenters through the injected
 * research job presenter factory.
 */
namespace Evdarel.Research
{
	using Ralvevik.MVRP.Serialization;

	public class ResearchJobStorage : SerializedEntitiesStorage<IResearchJob, ResearchJobModel, ResearchJobReactivePresenter>
	{
		public ResearchJobStorage(ResearchJobReactivePresenterFactory presenterFactory) : base(presenterFactory)
		{
		}
	}
}
