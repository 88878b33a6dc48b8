/*
 * Singleton model, not a serializable one, holding the gameplay pause flag.
 */
using Ralvevik.MVRP.Attributes;
using Ralvevik.MVRP.Model;

namespace Evdarel.Game.Pause
{
	[Singleton]
	public interface IGameplayPause : IModel
	{
		bool IsPaused { get; set; }
	}
}
