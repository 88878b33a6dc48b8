/*
 * Base for aggressive superweapon strategies. Each evaluation first rebuilds lookups that split
 * every stored nation into the bot's own nations and enemy nations by owner. Subclasses then test
 * candidate impact points with WillHarmItself, which asks the damage dealer for a forecast keyed
 * by graph id and reports harm if any own nation appears in it. The lookups are instance state
 * reused across calls, so UpdateNationLookups must run before WillHarmItself or the enemy map is
 * read.
 */
using System.Collections.Generic;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.MVRP.Command;
using Ralvevik.MVRP.Storage;
using Evdarel.Bots.Actions;
using Evdarel.Countries.DamageSystem;
using Evdarel.Nations;
using Evdarel.Rockets;
using UnityEngine;

namespace Evdarel.Bots.Superweapons.Strategies
{
    public abstract class AggressiveSuperweaponStrategy : SuperweaponUseStrategy, IAggressiveSuperweaponUseStrategy
    {
        protected HashSet<int> OwnNationsLookup { get; }
        protected Dictionary<int, INation> EnemyNationsLookup { get; }

        private readonly IDamageDealer _damageDealer;
        private readonly IEntitiesStorage<INation> _nationsStorage;

        protected AggressiveSuperweaponStrategy(WeaponType weapon, IEntitiesStorage<INation> nationsStorage, IDamageDealer damageDealer)
            : base(weapon)
        {
            _nationsStorage = nationsStorage.AssertNotNull();
            _damageDealer = damageDealer.AssertNotNull();

            OwnNationsLookup = new HashSet<int>();
            EnemyNationsLookup = new Dictionary<int, INation>();
        }

        /// <summary>
        /// A nation counts as own only when its Owner equals the bot's superpower id; every other
        /// nation goes to the enemy map. A repeated graph id among enemies would make
        /// Dictionary.Add throw.
        /// </summary>
        protected void UpdateNationLookups(IBot bot)
        {
            OwnNationsLookup.Clear();
            EnemyNationsLookup.Clear();

            int superpowerId = bot.Superpower.StaticData.SuperpowerId;

            for (var i = 0; i < _nationsStorage.Entities.Count; i++)
            {
                INation nation = _nationsStorage.Entities[i];

                if (nation.Owner != superpowerId)
                {
                    EnemyNationsLookup.Add(nation.GraphId, nation);
                }
                else
                {
                    OwnNationsLookup.Add(nation.GraphId);
                }
            }
        }

        protected bool WillHarmItself(float impactRadius, INation attackTarget)
        {
            return WillHarmItself(impactRadius, attackTarget.Country.Position, out _);
        }

        protected bool WillHarmItself(float impactRadius, Vector3 position)
        {
            return WillHarmItself(impactRadius, position, out _);
        }

        /// <summary>
        /// Overlaps compares only the forecast's keys (graph ids) with the own ids and ignores the
        /// damage amounts, so any forecast entry for an own nation counts as harm. The forecast is
        /// handed back so callers can score the same impact without forecasting again.
        /// </summary>
        protected bool WillHarmItself(float impactRadius, Vector3 position, out Dictionary<int, int> damageForecast)
        {
            damageForecast = _damageDealer.ForecastDamageDistribution(position, impactRadius);

            return OwnNationsLookup.Overlaps(damageForecast.Keys);
        }

        /// <summary>
        /// Implementations append candidates to possibleActions and do not clear it.
        /// </summary>
        public abstract void Evaluate(IBot bot, ICommand<Vector3> useCommand, IList<IAggressiveActionValuePerception> possibleActions);
    }
}
