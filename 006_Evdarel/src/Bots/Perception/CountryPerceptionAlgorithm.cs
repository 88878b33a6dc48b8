/*
 * Turns a nation's value perception of one country into offense, defense and production scores.
 * Each score sums the matching terms from the injected calculation plus a flat value for that
 * category, and Mathf.Max floors the sum at 0.
 */
using Ralvevik.BlindUtilities.DebugUtilities;
using UnityEngine;

namespace Evdarel.Bots.Perception
{
    public class CountryPerceptionAlgorithm : ITilePerceptionAlgorithm
    {
        private readonly ITilePerceptionCalculation _calculation;
        public CountryPerceptionAlgorithm(ITilePerceptionCalculation calculation)
        {
            _calculation = calculation.AssertNotNull(nameof(calculation));
        }

        public float GetOffense(INationValuePerception perception)
        {
            return Mathf.Max(_calculation.GetSelfAdjacencyOffensiveValue(perception.SelfAdjacency) +
                             _calculation.CountryFlatOffensiveValue, 0);
        }

        public float GetDefense(INationValuePerception perception)
        {
            // Attacks en route add a negative term that can pull the sum down. With the default
            // settings, three attacks and no other defense give 4 minus 3, which is still 1.
            return Mathf.Max(_calculation.GetLowTilesAdjacencyDefensiveValue(perception.TilesAdjacency)
                             + _calculation.GetLowEnemiesAdjacencyDefensiveValue(perception.EnemiesAdjacency)
                             + _calculation.GetHitPointsDefensiveValue(perception.HitPoints)
                             + _calculation.GetChileFactorDefensiveValue(perception.ChileFactor)
                             + _calculation.GetAttacksEnRouteDefensivePenalty(perception.AttacksEnRoute)
                             + _calculation.CountryFlatDefensiveValue, 0);
        }

        public float GetProduction(INationValuePerception perception)
        {
            return Mathf.Max(_calculation.GetCountryNeighbourCountriesProductionValue(perception.CountriesAdjacency) +
                             _calculation.CountryFlatProductionValue, 0);
        }
    }
}
