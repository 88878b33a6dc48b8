/*
 * Launches an interception of an offender as a game action, starting from a nation or from an
 * explicit point for a superpower id.
 */
using Evdarel.GameActions;
using Evdarel.Nations;
using Evdarel.Rockets.Offenders;
using UnityEngine;

namespace Evdarel.Rockets.Defenders
{
    public interface IDefensiveRocketsController
    {
        IGameAction Intercept(INation from, Vector3 interceptionPoint, IOffender target, DefenderData defenderData);
        IGameAction Intercept(int superpowerId, Vector3 from, Vector3 interceptionPoint, IOffender target, DefenderData defenderData);
    }
}
