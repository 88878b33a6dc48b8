// ReSharper disable All

using Evdarel.Superpowers;
using Ralvevik.MVRP.Serialization;
using Ralvevik.MVRP.Storage;

namespace Evdarel.Players
{
    /// <summary>
    /// Builds IPlayer as PlayerModel from an ISuperpower argument, handing the player storage to
    /// its base.
    /// </summary>
    public class PlayerFactory : SerializableModelFactory<IPlayer, PlayerModel, ISuperpower>
    {
		public PlayerFactory(IEntitiesStorage<IPlayer> storage) : base(storage) {}
	}
}
