/*
 * Routes a bot's weapon and command pairs to per-weapon use strategies. The constructor indexes
 * the strategies by weapon type, and CollectActions lets each matching strategy append its
 * evaluated actions to a shared output list.
 */
using System.Collections.Generic;
using Ralvevik.MVRP.Command;
using Evdarel.Bots.Actions;
using Evdarel.Bots.Superweapons.Strategies;
using Evdarel.Rockets;
using UnityEngine;

namespace Evdarel.Bots.Superweapons.Providers
{
    public abstract class BaseSuperweaponActionsProvider<TStrategy, TPerception>
        where TStrategy : IGeneralSuperweaponUseStrategy<TPerception>
        where TPerception : IActionValuePerception
    {
        protected readonly Dictionary<WeaponType, TStrategy> WeaponStrategies;

        /// <summary>
        /// Dictionary.Add throws if two strategies report the same Weapon under WeaponTypeComparer.
        /// </summary>
        protected BaseSuperweaponActionsProvider(TStrategy[] strategies)
        {
            WeaponStrategies = new Dictionary<WeaponType, TStrategy>(WeaponTypeComparer.Instance);

            for (int i = 0; i < strategies.Length; i++)
                WeaponStrategies.Add(strategies[i].Weapon, strategies[i]);
        }

        public void CollectActions(IReadOnlyList<WeaponCommandMapping> weapons, IBot bot, IList<TPerception> actions)
        {
            for (int i = 0; i < weapons.Count; i++)
            {
                // A weapon with no registered strategy contributes no actions.
                if (WeaponStrategies.TryGetValue(weapons[i].Weapon, out var strategy))
                    strategy.Evaluate(bot, weapons[i].Command, actions);
            }
        }
    }

    /// <summary>
    /// Pairs a weapon type with the Vector3 command that its strategy receives during evaluation.
    /// </summary>
    public readonly struct WeaponCommandMapping
    {
        public readonly WeaponType Weapon;
        public readonly ICommand<Vector3> Command;

        public WeaponCommandMapping(WeaponType weapon, ICommand<Vector3> command)
        {
            Weapon = weapon;
            Command = command;
        }
    }
}
