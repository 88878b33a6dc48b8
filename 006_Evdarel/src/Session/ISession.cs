/*
 * Singleton session model holding the game session description and current window name; it extends
 * IModel, not ISerializableModel.
 */
using Ralvevik.MVRP.Attributes;
using Ralvevik.MVRP.Model;
using Evdarel.Game.Session;
using Evdarel.Nations;
using Evdarel.Superpowers;

namespace Evdarel.Session
{
    [Singleton]
    public interface ISession : IModel
    {
        IGameSessionDescription GameSessionDescription { get; set; }
        string CurrentWindow { get; set; }
    }
}
