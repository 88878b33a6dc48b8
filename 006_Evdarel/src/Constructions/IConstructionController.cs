/*
 * Starts construction, which needs the superpower, nation and weapon, or deconstruction, which
 * needs only the nation; both return a game action.
 */
using Evdarel.GameActions;
using Evdarel.Nations;
using Evdarel.Rockets;
using Evdarel.Superpowers;

namespace Evdarel.Constructions
{
    public interface IConstructionController
    {
        IGameAction StartConstruction(ISuperpower power, INation nation, WeaponType constructedWeapon);
        IGameAction StartDeconstruction(INation nation);
    }
}
