/*
 * Gathers candidate superweapon actions for one bot in three categories: aggressive and expansive
 * ones are delegated to strategy providers, and defensive ones to a single defensive strategy.
 * Each query clears its reused result list and returns it empty when the superpower has no
 * capital. Otherwise it rebuilds the list of superweapons whose ability is Ready, each paired with
 * its use command, and passes that list on. The returned collections are the provider's own lists,
 * so a later query of the same kind clears and refills what an earlier caller still holds.
 */
using System.Collections.Generic;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.MVRP.Command;
using Evdarel.Ability;
using Evdarel.Ability.State;
using Evdarel.Bots.Actions;
using Evdarel.Bots.Perception;
using Evdarel.Bots.Superweapons.Providers;
using Evdarel.Bots.Superweapons.Strategies;
using Evdarel.Rockets;
using Evdarel.Rockets.Offenders;
using Evdarel.Superpowers;
using Evdarel.Superweapons;
using JetBrains.Annotations;
using UnityEngine;
using Zenject;

namespace Evdarel.Bots.Superweapons
{
    [UsedImplicitly]
    public sealed class SuperweaponActionsProvider : ISuperweaponActionsProvider
    {
        /// <summary>
        /// Zenject factory that creates one provider per bot, taking the bot as the runtime
        /// argument.
        /// </summary>
        [UsedImplicitly]
        public class Factory : PlaceholderFactory<IBot, SuperweaponActionsProvider>
        {
        }

        private readonly IBot _bot;
        private readonly List<IAggressiveActionValuePerception> _aggressiveActions;
        private readonly List<IActionValuePerception> _defensiveActions;
        private readonly List<IActionValuePerception> _expansiveActions;

        private readonly AggressiveSuperweaponActionsProvider _aggressiveSuperweaponActionsProvider;
        private readonly ExpansiveSuperweaponActionsProvider _expansiveSuperweaponActionsProvider;
        private readonly IDefensiveSuperweaponUseStrategy _defensiveSuperweaponUseStrategy;

        /// <summary>
        /// Index i here must match index i of the superpower's Superweapons list;
        /// CollectAvailableWeapons relies on that pairing.
        /// </summary>
        private readonly IAbility[] _superweaponAbilities;
        private readonly Dictionary<WeaponType, ICommand<Vector3>> _useCommands;

        private readonly List<WeaponCommandMapping> _weaponTypesCache;

        public SuperweaponActionsProvider(IBot bot, AggressiveSuperweaponActionsProvider aggressiveSuperweaponActionsProvider,
            ExpansiveSuperweaponActionsProvider expansiveSuperweaponActionsProvider, SuperweaponControllerProvider superweaponsProvider,
            IDefensiveSuperweaponUseStrategy defensiveSuperweaponUseStrategy)
        {
            _bot = bot;
            _aggressiveSuperweaponActionsProvider = aggressiveSuperweaponActionsProvider.AssertNotNull();
            _expansiveSuperweaponActionsProvider = expansiveSuperweaponActionsProvider.AssertNotNull();
            _defensiveSuperweaponUseStrategy = defensiveSuperweaponUseStrategy.AssertNotNull();

            _aggressiveActions = new List<IAggressiveActionValuePerception>();
            _defensiveActions = new List<IActionValuePerception>();
            _expansiveActions = new List<IActionValuePerception>();

            _weaponTypesCache = new List<WeaponCommandMapping>(NumOfSuperweapons);

            _superweaponAbilities = new[]
            {
                _bot.Superpower.Abilities.Superweapon1,
                _bot.Superpower.Abilities.Superweapon2
            };

            WeaponTypeComparer comparer = WeaponTypeComparer.Instance;

            // With WeaponTypeComparer as key comparer, two equal weapon types among the first two
            // superweapons would make Add throw.
            _useCommands = new Dictionary<WeaponType, ICommand<Vector3>>(NumOfSuperweapons, comparer);

            for (var i = 0; i < NumOfSuperweapons; i++)
            {
                WeaponType weapon = _bot.Superpower.Superweapons[i];

                // One command per weapon, built once here and reused by every query.
                _useCommands.Add(weapon, new SuperweaponUseCommand(superweaponsProvider.Get(weapon), _bot.Superpower));
            }
        }

        private const int NumOfSuperweapons = 2;

        public IEnumerable<IAggressiveActionValuePerception> GetAggressiveActions() =>
            CollectActions<IAggressiveSuperweaponUseStrategy, IAggressiveActionValuePerception>(_aggressiveSuperweaponActionsProvider,
                _aggressiveActions);

        public IEnumerable<IActionValuePerception> GetDefensiveActions(IReadOnlyDictionary<IOffender, GeneralValuePerception> impactPerception)
        {
            _defensiveActions.Clear();

            if (_bot.Superpower.Capital == null)
            {
                return _defensiveActions;
            }

            CollectAvailableWeapons();

            for (var i = 0; i < _weaponTypesCache.Count; i++)
            {
                // Only ready weapons whose type equals the defensive strategy's weapon are
                // evaluated, and each match appends to the same list.
                if (_defensiveSuperweaponUseStrategy.Weapon == _weaponTypesCache[i].Weapon)
                {
                    _defensiveSuperweaponUseStrategy.Evaluate(_bot, impactPerception, _weaponTypesCache[i].Command, _defensiveActions);
                }
            }

            return _defensiveActions;
        }

        public IEnumerable<IActionValuePerception> GetExpansionActions() =>
            CollectActions<IExpansiveSuperweaponUseStrategy, IActionValuePerception>(_expansiveSuperweaponActionsProvider, _expansiveActions);

        /// <summary>
        /// Shared path for aggressive and expansive queries; the constraints tie the provider's
        /// strategy type to the perception type of the list it fills.
        /// </summary>
        private IList<TPerception> CollectActions<TStrategy, TPerception>(BaseSuperweaponActionsProvider<TStrategy, TPerception> provider,
            IList<TPerception> actions)
            where TStrategy : IGeneralSuperweaponUseStrategy<TPerception>
            where TPerception : IActionValuePerception
        {
            actions.Clear();

            if (_bot.Superpower.Capital == null)
            {
                return actions;
            }

            CollectAvailableWeapons();

            provider.CollectActions(_weaponTypesCache, _bot, actions);

            return actions;
        }

        /// <summary>
        /// E.g. if only Superweapon2 is Ready, the cache holds just the second weapon and its
        /// command. Indexing _useCommands throws if the weapon at index i was not registered in the
        /// constructor.
        /// </summary>
        private void CollectAvailableWeapons()
        {
            _weaponTypesCache.Clear();

            for (var i = 0; i < _superweaponAbilities.Length; i++)
            {
                if (_superweaponAbilities[i].State == AbilityState.Ready)
                {
                    WeaponType weapon = _bot.Superpower.Superweapons[i];

                    _weaponTypesCache.Add(new WeaponCommandMapping(weapon, _useCommands[weapon]));
                }
            }
        }
    }
}
