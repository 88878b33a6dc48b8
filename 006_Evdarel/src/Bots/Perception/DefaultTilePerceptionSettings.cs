/*
 * Fixed default caps and weights for the tile perception calculation, all given as constant
 * expressions.
 */
using JetBrains.Annotations;

namespace Evdarel.Bots.Perception
{
    [UsedImplicitly]
    public class DefaultTilePerceptionSettings : ITilePerceptionSettings
    {
        public float CountryFlatOffensiveValue => 7;
        public float CountryFlatDefensiveValue => 4;
        public float CountryFlatProductionValue => 0f;

        public int OffendersCap => 2;
        /// <summary>
        /// Derived so that two offenders, the cap, are together worth one country's flat offense: 7
        /// / 2 = 3.5 each.
        /// </summary>
        public float OffensiveRocketValue => CountryFlatOffensiveValue / OffendersCap;

        /// <summary>
        /// The calculation divides by this cap, EnemyAdjacencyCap and HitPointsCap, so these must
        /// stay non-zero.
        /// </summary>
        public int TilesAdjacencyCap => 6;
        public int SelfAdjacencyCap => 3;
        public int EnemyAdjacencyCap => 3;

        public float LowTilesAdjacencyDefensiveWeight => 2f;
        public float SelfAdjacencyOffensiveWeight => 1f;
        public float LowEnemyAdjacencyWeight => 1f;
        public float HitPointsCap => 50f;
        public float HitPointsWeight => 2f;
        public float ChileFactorWeight => 1f;
        public float AttacksEnRouteWeight => 1f;
        public int DefendersCap => 2;
        public float DefensiveRocketValue => 2f;
        public int NeighbourCountriesCap => 5;
        public float CountryNeighbourCountriesWeight => 2f;
        public float NationNeighbourCountriesWeight => 1f;
        public float UtilisationWeight => 1f;
        public int SiloSaturationCap => 5;
        public float SiloSaturationWeight => 4f;
    }
}
