/*
 * Receives the diplomacy command through a write-only property.
 */
using Ralvevik.MVRP.Command;

namespace Evdarel.Diplomacy
{
    public interface IDiplomacyTrigger
    {
        ICommand DiplomacyCommand { set; }
    }
}
