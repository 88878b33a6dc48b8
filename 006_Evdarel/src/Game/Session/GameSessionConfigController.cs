/*
 * Creates the game session config when the container initializes and again whenever the stored
 * config is removed, so each removed config is followed by a freshly built default one.
 */
using System;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.MVRP.Storage;
using JetBrains.Annotations;
using Zenject;

namespace Evdarel.Game.Session
{
	[UsedImplicitly]
	public sealed class GameSessionConfigController : IInitializable, IDisposable
	{
		private readonly GameSessionConfigFactory _configFactory;
		private readonly ISingletonStorage<IGameSessionConfig> _configStorage;

		public GameSessionConfigController(GameSessionConfigFactory configFactory, ISingletonStorage<IGameSessionConfig> configStorage)
		{
			_configFactory = configFactory.AssertNotNull();
			_configStorage = configStorage.AssertNotNull();
			// Subscribed in the constructor rather than in Initialize, so removals are handled
			// from construction on; Dispose unsubscribes.
			_configStorage.Removed += OnConfigRemoved;
		}

		public void Initialize()
		{
			_configFactory.Create();
		}

		public void Dispose()
		{
			_configStorage.Removed -= OnConfigRemoved;
		}

		private void OnConfigRemoved(IGameSessionConfig _)
		{
			Initialize();
		}
	}
}
