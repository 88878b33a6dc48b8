/*
 * Targets enemy nations that have at least NEIGHBOURS_COUNT_THRESHOLD neighbours in the globe
 * graph which are also enemy nations. It offers a fixed-value attack on each such nation whose
 * impact, at the radius of the configured missile type, would not reach the bot's own nations.
 * Evaluate runs the steps in order: refresh the lookups, rebuild and sort the candidate list, then
 * collect attacks in list order. The candidate list is a reused field.
 */
using System.Collections.Generic;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.MVRP.Command;
using Ralvevik.MVRP.Storage;
using Evdarel.Bots.Actions;
using Evdarel.Bots.Perception;
using Evdarel.Countries.DamageSystem;
using Evdarel.Globe;
using Evdarel.Nations;
using Evdarel.Rockets;
using Evdarel.Rockets.Offenders;
using JetBrains.Annotations;
using UnityEngine;

namespace Evdarel.Bots.Superweapons.Strategies
{
    [UsedImplicitly]
    public class DefaultAggressiveSuperweaponStrategy : AggressiveSuperweaponStrategy
    {
        private const int NEIGHBOURS_COUNT_THRESHOLD = 4;

        private readonly IGlobeInfo _globeInfo;
        private readonly OffenderData _offenderData;

        private readonly List<NationWithNeighbours> _nationsWithNeighbours;

        /// <summary>
        /// The missile type, separate from the weapon type, selects the offender data that supplies
        /// the impact radius for the harm check.
        /// </summary>
        public DefaultAggressiveSuperweaponStrategy(WeaponType weaponType, WeaponType missileType,
            IOffendersRepository offendersRepository, IEntitiesStorage<INation> nationsStorage, IGlobeInfo globeInfo,
            IDamageDealer damageDealer)
            : base(weaponType, nationsStorage, damageDealer)
        {
            _offenderData = offendersRepository.GetOffenderData(missileType);

            _globeInfo = globeInfo.AssertNotNull();

            _nationsWithNeighbours = new List<NationWithNeighbours>();
        }

        public override void Evaluate(IBot bot, ICommand<Vector3> command, IList<IAggressiveActionValuePerception> possibleActions)
        {
            UpdateNationLookups(bot);

            SortTargetsByNeighbours();

            CollectPossibleAttacks(command, possibleActions);
        }

        /// <summary>
        /// Also filters: only neighbours present in the enemy map are counted, so neighbours the
        /// bot owns don't count; e.g. 5 neighbours of which 3 are enemies fall short of the
        /// threshold of 4.
        /// </summary>
        private void SortTargetsByNeighbours()
        {
            _nationsWithNeighbours.Clear();

            foreach (INation nation in EnemyNationsLookup.Values)
            {
                IReadOnlyList<int> neighbours = _globeInfo.Graph[nation.GraphId];

                var neighboursNumber = 0;

                for (var j = 0; j < neighbours.Count; j++)
                {
                    if (EnemyNationsLookup.ContainsKey(neighbours[j]))
                    {
                        neighboursNumber++;
                    }
                }

                if (neighboursNumber >= NEIGHBOURS_COUNT_THRESHOLD)
                {
                    _nationsWithNeighbours.Add(new NationWithNeighbours(nation, neighboursNumber));
                }
            }

            // Sorts ascending by neighbour count, so the nation with the fewest enemy neighbours
            // comes first; List.Sort is not stable, so equal counts may come out in any order.
            _nationsWithNeighbours.Sort(ComparisonMethod);
        }

        private void CollectPossibleAttacks(ICommand<Vector3> command, ICollection<IAggressiveActionValuePerception> possibleActions)
        {
            for (var i = 0; i < _nationsWithNeighbours.Count; i++)
            {
                INation attackTarget = _nationsWithNeighbours[i].Nation;

                if (WillHarmItself(_offenderData.ImpactRadius, attackTarget))
                {
                    continue;
                }

                // Every attack gets the same values whatever the target.
                IValuePerception possibleValue = new GeneralValuePerception(1, 10, 1);
                var action = new PossibleAttack(possibleValue, command, attackTarget.Country.Position, attackTarget.Owner,
                    attackTarget.GraphId);

                possibleActions.Add(action);
            }
        }

        #region Ordering

        /// <summary>
        /// Holds a single delegate instance that every Sort call reuses.
        /// </summary>
        private static readonly System.Comparison<NationWithNeighbours> ComparisonMethod = NeighboursComparison;

        private static int NeighboursComparison(NationWithNeighbours a, NationWithNeighbours b) => a.NeighboursNumber.CompareTo(b.NeighboursNumber);

        /// <summary>
        /// Pairs a candidate nation with its count of enemy neighbours for sorting.
        /// </summary>
        private readonly struct NationWithNeighbours
        {
            public readonly INation Nation;
            public readonly int NeighboursNumber;

            public NationWithNeighbours(INation nation, int neighboursNumber)
            {
                Nation = nation;
                NeighboursNumber = neighboursNumber;
            }
        }

        #endregion
    }
}
