/*
 * Starts a game from the session configuration passed to it.
 */
using Evdarel.Game.Session;

namespace Evdarel.Application
{
	public interface IApplicationController
	{
		void StartGame(IGameSessionConfig config);
	}
}
