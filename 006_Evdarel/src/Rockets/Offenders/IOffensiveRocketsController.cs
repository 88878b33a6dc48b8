/*
 * Launches attacks from a nation to a point and plans first strikes by filling a caller-supplied
 * AttackCollection, which PerformFirstStrike then takes.
 */
using Evdarel.GameActions;
using Evdarel.Nations;
using Evdarel.Superpowers;
using UnityEngine;

namespace Evdarel.Rockets.Offenders
{
    public interface IOffensiveRocketsController
    {
        IGameAction Launch(ISuperpower power, INation from, Vector3 to, OffenderData offenderData);

        void GetFirstStrikeOnTargetNonAlloc(ISuperpower power, Vector3 target, AttackCollection possibleAttacks);
        void PerformFirstStrike(AttackCollection possibleAttacks);
    }
}
