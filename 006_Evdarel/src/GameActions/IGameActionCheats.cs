/*
 * Write-only Turbo switch for game actions.
 */
namespace Evdarel.GameActions
{
    public interface IGameActionCheats
    {
        bool Turbo { set; }
    }
}
