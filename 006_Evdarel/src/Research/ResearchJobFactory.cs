/*
 * Creates research job models from a game action, a research name and a superpower id, using the
 * storage passed to the base factory.
 */
namespace Evdarel.Research
{
	using Ralvevik.MVRP.Model;
	using Ralvevik.MVRP.Serialization;
	using Ralvevik.MVRP.Storage;
	using GameActions;

	public class ResearchJobFactory : SerializableModelFactory<IResearchJob, ResearchJobModel, IGameAction, string, int>
	{
		public ResearchJobFactory(IEntitiesStorage<IResearchJob> storage) : base(storage)
		{
		}
	}
}
