// ReSharper disable All

using Ralvevik.MVRP.Serialization;
using Ralvevik.MVRP.Storage;

namespace Evdarel.Players
{
    /// <summary>
    /// Serialized storage of IPlayer entities as PlayerModel, handing the presenter factory to its
    /// base.
    /// </summary>
    public class PlayerStorage : SerializedEntitiesStorage<IPlayer, PlayerModel, PlayerReactivePresenter> 
	{
	    public PlayerStorage(PlayerReactivePresenterFactory presenterFactory) : base(presenterFactory) { }
	} 
}
