/*
 * Tuning numbers behind perception scoring. They include the same three flat country values that
 * ITilePerceptionCalculation exposes, plus caps and weights grouped for offense, adjacency,
 * health, defenders and production.
 */
namespace Evdarel.Bots.Perception
{
    public interface ITilePerceptionSettings
    {
        float CountryFlatOffensiveValue { get; }
        float CountryFlatDefensiveValue { get; }
        float CountryFlatProductionValue { get; }
        int OffendersCap { get; }
        float OffensiveRocketValue { get; }
        
        int TilesAdjacencyCap { get; }
        int SelfAdjacencyCap { get; }
        int EnemyAdjacencyCap { get; }
        float LowTilesAdjacencyDefensiveWeight { get; }
        float SelfAdjacencyOffensiveWeight { get; }
        float LowEnemyAdjacencyWeight { get; }
         
        /// <summary>
        /// HitPointsCap is the only float cap, matching the float HitPoints property; every other
        /// cap is an int, like the counts named beside it.
        /// </summary>
        float HitPointsCap { get; }
        float HitPointsWeight { get; }
        float ChileFactorWeight { get; }
        float AttacksEnRouteWeight { get; }

        int DefendersCap { get; }
        float DefensiveRocketValue { get; }
        
        int NeighbourCountriesCap { get; }
        float CountryNeighbourCountriesWeight { get; }
        float NationNeighbourCountriesWeight { get; }
        float UtilisationWeight { get; }
        int SiloSaturationCap { get; }
        float SiloSaturationWeight { get; }
    }
}
