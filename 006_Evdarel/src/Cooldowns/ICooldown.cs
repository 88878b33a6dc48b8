/*
 * Serializable cooldown model whose only member is the game action it wraps.
 */
using Ralvevik.MVRP.Attributes;
using Ralvevik.MVRP.Model;
using Evdarel.GameActions;

namespace Evdarel.Cooldowns
{
    public interface ICooldown: ISerializableModel
    {
        [CascadeDispose(CascadeDirection.Inwards)]
        IGameAction Action { get; }
    }
}
