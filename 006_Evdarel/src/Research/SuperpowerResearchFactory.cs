/*
 * Creates a superpower's research record and unlocks its starting research. For each research
 * path, the starting level is the superpower's initial level on that path plus the game session's
 * bonus at the same index. Each node that is not yet researched, whose type has a level and whose
 * own level is at or below that level, is marked researched, and its effect is applied to the
 * superpower whose static data has the same id.
 */
namespace Evdarel.Research
{
	using System.Collections.Generic;
	using System.Linq;
	using Data;
	using Effects;
	using Game.Session;
	using JetBrains.Annotations;
	using Ralvevik.MVRP.Serialization;
	using Ralvevik.MVRP.Storage;
	using Superpowers;
	using Zenject;
	using static Ralvevik.BlindUtilities.DebugUtilities.BlindAssertions;

	public class SuperpowerResearchFactory : SerializableModelFactory<ISuperpowerResearch, SuperpowerResearchModel, int>
	{
		public SuperpowerResearchFactory(IEntitiesStorage<ISuperpowerResearch> storage) : base(storage)
		{
		}

		/// <summary>
		/// Create needs the fields set here; the single-argument constructor leaves them unset.
		/// </summary>
		[Inject, UsedImplicitly]
		public SuperpowerResearchFactory(IEntitiesStorage<ISuperpowerResearch> storage,
			IEntitiesStorage<ISuperpower> superpowers,
			ISingletonStorage<IGameSession> gameSessionStorage,
			ISuperpowersReader reader,
			IResearchEffectsReader effectsReader) : this(storage)
		{
			_reader = reader.AssertNotNull();
			_gameSessionStorage = gameSessionStorage.AssertNotNull();
			_superpowers = superpowers.AssertNotNull();
			_effectsReader = effectsReader.AssertNotNull();
		}

		private readonly IResearchEffectsReader _effectsReader;
		private readonly IEntitiesStorage<ISuperpower> _superpowers;
		private readonly ISuperpowersReader _reader;
		private readonly ISingletonStorage<IGameSession> _gameSessionStorage;

		public override ISuperpowerResearch Create(int superpowerId)
		{
			var entity = base.Create(superpowerId);
			var superpowerData = _reader.GetById(superpowerId);
			
			var superpower = _superpowers.FirstOrDefault(s => s.StaticData.SuperpowerId == superpowerId);

			var researchPaths = _reader.ResearchPaths;
			// Example: with an initial level of 2 and a bonus of 1, the path's level is 3. Nodes
			// of that type at levels 1 to 3 are unlocked, and a level 4 node is not.
			var levels = new Dictionary<ResearchType, int>();
			for(var i = 0; i < researchPaths.Count; i++)
			{
				var path = _reader.ResearchPaths[i];
				var powerInitialLevel = superpowerData.GetInitialResearchLevel(path);
				// BonusResearch is indexed by the path's position, so it needs at least as many
				// entries as ResearchPaths has.
				var separateInstanceBonusResearch = _gameSessionStorage.Value.Description.BonusResearch[i];
				levels[path] = powerInitialLevel + separateInstanceBonusResearch;
			}
			
			var nodes = entity.Subjects.Nodes;
			for(var i = 0; i < nodes.Count; i++)
			{
				// Nodes that are already researched are skipped, so their effects are not applied
				// a second time.
				if(nodes[i].IsResearched.Value)
				{
					continue;
				}

				// Node types that are missing from ResearchPaths get no starting level and stay
				// locked.
				if(!levels.TryGetValue(nodes[i].Type, out var level))
				{
					continue;
				}

				if(nodes[i].Level > level)
				{
					continue;
				}

				nodes[i].IsResearched.Value = true;
				superpower.Effects.Set(_effectsReader.Get(nodes[i].Id));
			}
			
			return entity;
		}
	}
}
