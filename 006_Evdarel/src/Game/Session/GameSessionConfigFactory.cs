/*
 * Builds the default game session config from three values: the enemy count from static data, two
 * weapon slots set to None, and one zero research count per research path. These are handed to the
 * base model factory's Create.
 */
using System.Collections.Generic;
using System.Linq;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.MVRP.Storage;
using Evdarel.Data;
using Evdarel.Rockets;
using Evdarel.Superpowers;
using Zenject;

namespace Evdarel.Game.Session
{
	public class GameSessionConfigFactory : Ralvevik.MVRP.Model.ModelFactory<IGameSessionConfig, GameSessionConfigModel, int, IList<WeaponType>, IList<int>>
	{
		private readonly ISuperpowersReader _superpowersReader;
		private readonly StaticData _staticData;

		public GameSessionConfigFactory(IEntitiesStorage<IGameSessionConfig> storage) : base(storage)
		{
		}

		/// <summary>
		/// Zenject picks this constructor. It chains to the storage-only one for the base setup,
		/// then keeps the reader and static data that the parameterless Create reads.
		/// </summary>
		[Inject]
		public GameSessionConfigFactory(IEntitiesStorage<IGameSessionConfig> storage,
		                                ISuperpowersReader superpowersReader,
		                                StaticData staticData) : this(storage)
		{
			_superpowersReader = superpowersReader.AssertNotNull();
			_staticData = staticData.AssertNotNull();
		}

		public IGameSessionConfig Create()
		{
			// One zero per research path; for example, three paths give [0, 0, 0].
			var researchCounts = Enumerable
				.Repeat(0, _superpowersReader.ResearchPaths.Count)
				.ToList();

			return Create(_staticData.DefaultEnemiesCount,
			              new List<WeaponType>
			              {
				              WeaponType.None,
				              WeaponType.None
			              },
			              researchCounts);
		}
	}
}
