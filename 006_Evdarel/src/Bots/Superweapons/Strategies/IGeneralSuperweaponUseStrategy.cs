/*
 * Generic counterpart of the defensive strategy, without an impact map; the perception type
 * parameter fixes which action list Evaluate receives.
 */
using System.Collections.Generic;
using Ralvevik.MVRP.Command;
using Evdarel.Bots.Actions;
using UnityEngine;

namespace Evdarel.Bots.Superweapons.Strategies
{
    public interface IGeneralSuperweaponUseStrategy<TPerception> : ISuperweaponUseStrategy
        where TPerception : IActionValuePerception
    {
        void Evaluate(IBot bot, ICommand<Vector3> useCommand, IList<TPerception> possibleActions);
    }
}
