/*
 * Offers a solar laser strike toward each enemy nation, aimed at the point 90% of the way along a
 * spherical interpolation from the bot's capital to that nation's position. A target is skipped if
 * either that point or the point opposite it through the origin would damage own nations. The
 * attack value is the bot's overall perception of the target nation, and nothing is offered when
 * the bot has no capital.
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
    public sealed class DumbSolarLaserStrategy : AggressiveSuperweaponStrategy
    {
        private readonly float _damageRadius;

        public DumbSolarLaserStrategy(IEntitiesStorage<INation> nationsStorage, IDamageDealer damageDealer, float damageRadius)
            : base(WeaponType.SolarLaser, nationsStorage, damageDealer)
        {
            _damageRadius = damageRadius;
        }

        public override void Evaluate(IBot bot, ICommand<Vector3> useCommand, IList<IAggressiveActionValuePerception> possibleActions)
        {
            UpdateNationLookups(bot);

            if (bot.Superpower.Capital == null)
            {
                return;
            }

            Vector3 start = bot.Superpower.Capital.Country.Position;

            foreach (INation nation in EnemyNationsLookup.Values)
            {
                // t = 0.9 puts the aim point near the target but short of it on the arc from the
                // capital.
                Vector3 targetPosition = Vector3.Slerp(start, nation.Country.Position, 0.9f);

                // Both ends of the line through the origin are checked, so an aim point is
                // rejected when the negated position would also harm own nations.
                if (WillHarmItself(_damageRadius, targetPosition) || WillHarmItself(_damageRadius, -targetPosition))
                {
                    continue;
                }

                INationValuePerception nationsPerception = bot.NationsPerception[nation.GraphId];

                IValuePerception possibleValue = new GeneralValuePerception(0, nationsPerception.Overall, 0);
                var action = new PossibleAttack(possibleValue, useCommand, targetPosition, nation.Owner, nation.GraphId);

                possibleActions.Add(action);
            }
        }
    }
}
