/*
 * Starts talks between two superpowers, returning a game action, or lets one power leave talks or
 * a treaty.
 */
using Evdarel.GameActions;
using Evdarel.Superpowers;

namespace Evdarel.Diplomacy
{
    public interface IDiplomacyController
    {
        IGameAction StartTalks(ISuperpower askingPower, ISuperpower receivingPower);
        void LeaveTalks(ISuperpower leaver);
        void LeaveTreaty(ISuperpower leaver);
    }
}
