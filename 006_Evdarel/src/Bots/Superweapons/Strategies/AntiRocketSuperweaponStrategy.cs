/*
 * Proposes anti-rocket strikes centred on each enemy nation's country position, skipping any
 * strike whose forecast touches the bot's own nations. The forecast from that check is reused to
 * score the strike by the enemy nations it hits. Only strikes scoring at least MIN_VIABLE_SCORE
 * become PossibleAttack entries.
 */
using System.Collections.Generic;
using Ralvevik.MVRP.Command;
using Ralvevik.MVRP.Storage;
using Evdarel.Bots.Actions;
using Evdarel.Bots.Perception;
using Evdarel.Countries.DamageSystem;
using Evdarel.Nations;
using Evdarel.Rockets;
using JetBrains.Annotations;
using UnityEngine;

namespace Evdarel.Bots.Superweapons.Strategies
{
    [UsedImplicitly]
    public sealed class AntiRocketSuperweaponStrategy : AggressiveSuperweaponStrategy
    {
        private readonly float _aoeRange;

        private const int MIN_VIABLE_SCORE = 5;

        public AntiRocketSuperweaponStrategy(WeaponType weapon, IEntitiesStorage<INation> nations, IDamageDealer damageDealer, float aoeRange)
            : base(weapon, nations, damageDealer)
        {
            _aoeRange = aoeRange;
        }

        public override void Evaluate(IBot bot, ICommand<Vector3> useCommand, IList<IAggressiveActionValuePerception> possibleActions)
        {
            UpdateNationLookups(bot);

            foreach (INation nation in EnemyNationsLookup.Values)
            {
                if (WillHarmItself(_aoeRange, nation.Country.Position, out Dictionary<int, int> damageForecast))
                {
                    continue;
                }

                var value = 0;

                // Each enemy nation hit is worth 1, plus one per silo, plus 1 if it is a capital;
                // e.g. a capital with 2 silos plus a plain nation give 4 + 1 = 5, just viable.
                // Forecast ids missing from the enemy map add nothing.
                foreach ((int graphId, _) in damageForecast)
                {
                    value += EnemyNationsLookup.TryGetValue(graphId, out INation affectedNation)
                        ? 1 + affectedNation.Silos.Count + (affectedNation.IsCapital() ? 1 : 0)
                        : 0;
                }

                if (value < MIN_VIABLE_SCORE)
                {
                    continue;
                }

                // The score fills the second perception slot, half of it the first, and zero the
                // third.
                IValuePerception possibleValue = new GeneralValuePerception(value * 0.5f, value, 0);
                var action = new PossibleAttack(possibleValue, useCommand, nation.Country.Position, nation.Owner, nation.GraphId);

                possibleActions.Add(action);
            }
        }
    }
}
