/*
 * Splits perception scoring into single-input terms. Three flat country values need no input, and
 * each method maps one raw figure to an offensive, defensive or production contribution.
 */
namespace Evdarel.Bots.Perception
{
    public interface ITilePerceptionCalculation
    {
        float CountryFlatOffensiveValue { get; }
        float CountryFlatDefensiveValue { get; }
        float CountryFlatProductionValue { get; }
        /// <summary>
        /// Most parameters have the same type as the INationValuePerception property of the
        /// matching name, such as int adjacency counts and float hit points, so those values can be
        /// passed straight in.
        /// </summary>
        float GetSelfAdjacencyOffensiveValue(int adjacencyToSelf);
        float GetLowTilesAdjacencyDefensiveValue(int tilesAdjacency);
        float GetLowEnemiesAdjacencyDefensiveValue(int enemiesAdjacency);
        float GetHitPointsDefensiveValue(float hitPoints);
        float GetChileFactorDefensiveValue(float chileFactor);
        float GetAttacksEnRouteDefensivePenalty(int attacksEnRoute);
        float GetCountryNeighbourCountriesProductionValue(int neighbourCountries);
        float GetNationNeighbourCountriesProductionValue(int neighbourCountries);
        float GetNationOffensiveRocketsValue(int attackersCount);
        float GetNationRocketsVarietyValue(int rocketKinds);
        float GetNationDefensiveRocketsValue(int defendersCount);
        float GetUtilisationProductionValue(float utilisation);
        float GetSiloSaturationProductionValue(float siloSaturation);
    }
}
