/*
 * Creates cooldown game actions; omitting the argument passes GameActionType.Cooldown.
 */
using Evdarel.GameActions;

namespace Evdarel.Cooldowns
{
    public interface IAbilityCooldownFactory
    {
        IGameAction Create(GameActionType type = GameActionType.Cooldown);
    }
}
