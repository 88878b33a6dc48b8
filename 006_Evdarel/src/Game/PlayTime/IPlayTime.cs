/*
 * Singleton serializable model holding the play time as a float.
 */
using Ralvevik.MVRP.Attributes;
using Ralvevik.MVRP.Model;

namespace Evdarel.Game.PlayTime
{
    [Singleton]
    public interface IPlayTime : ISerializableModel
    {
        float PlayTime { get; set; }
    }
}
