/*
 * Defensive evaluation for one weapon. It gets the bot, a map of offenders to perceived impact and
 * the weapon's use command, and works on a caller-supplied action list instead of returning one.
 */
using System.Collections.Generic;
using Ralvevik.MVRP.Command;
using Evdarel.Bots.Actions;
using Evdarel.Bots.Perception;
using Evdarel.Rockets.Offenders;
using UnityEngine;

namespace Evdarel.Bots.Superweapons.Strategies
{
    public interface IDefensiveSuperweaponUseStrategy : ISuperweaponUseStrategy
    {
        void Evaluate(IBot bot, IReadOnlyDictionary<IOffender, GeneralValuePerception> impactMap,
                      ICommand<Vector3> command, IList<IActionValuePerception> actions);
    }
}
