/*
 * Maps raw perception inputs to weighted scores, using caps and weights from the settings. Most
 * methods clamp the input to 0..cap and multiply by a weight. The low-adjacency methods invert a
 * normalized ratio so that fewer neighbours score higher, and the attacks-en-route method is an
 * unclamped negative penalty.
 */
using Ralvevik.BlindUtilities.DebugUtilities;
using JetBrains.Annotations;
using UnityEngine;
using Evdarel.Rockets;

namespace Evdarel.Bots.Perception
{
    /// <summary>
    /// An implementation of ITilePerceptionCalculation that is backed by an instance of ITilePerceptionSettings that
    /// is fed via Zenject. This class performs the actual calculation for each perception.
    /// </summary>
    [UsedImplicitly]
    public class DefaultTilePerceptionCalculation : ITilePerceptionCalculation
    {
        private readonly ITilePerceptionSettings _s;
        private readonly int _maxRocketTypes;

        public DefaultTilePerceptionCalculation(ITilePerceptionSettings settings)
        {
            _s = settings.AssertNotNull(nameof(settings));
            // Rocket variety is capped by the number of regular rocket types, read once here.
            _maxRocketTypes = WeaponTypeUtility.RegularRockets.Length;
        }

        public float CountryFlatOffensiveValue => _s.CountryFlatOffensiveValue;
        public float CountryFlatDefensiveValue => _s.CountryFlatDefensiveValue;
        public float CountryFlatProductionValue => _s.CountryFlatProductionValue;

        public float GetSelfAdjacencyOffensiveValue(int adjacencyToSelf)
        {
            int clamped = Mathf.Clamp(adjacencyToSelf, 0, _s.SelfAdjacencyCap);
            return clamped * _s.SelfAdjacencyOffensiveWeight;
        }

        public float GetLowTilesAdjacencyDefensiveValue(int tilesAdjacency)
        {
            // The float cast avoids integer division. With cap 6, 3 adjacent tiles give 0.5, so
            // defense is 0.5 and, at weight 2, the value is 1; 6 or more tiles give 0.
            float clamped = Mathf.Clamp01((float) tilesAdjacency / _s.TilesAdjacencyCap);
            float defense = 1 - clamped;
            return defense * _s.LowTilesAdjacencyDefensiveWeight;
        }

        public float GetLowEnemiesAdjacencyDefensiveValue(int enemiesAdjacency)
        {
            float clamped = Mathf.Clamp01((float) enemiesAdjacency / _s.EnemyAdjacencyCap);
            float defense = 1 - clamped;
            return defense * _s.LowEnemyAdjacencyWeight;
        }

        public float GetHitPointsDefensiveValue(float hitPoints)
        {
            float clamped = Mathf.Clamp(hitPoints, 0, _s.HitPointsCap);
            // Hit points are clamped before dividing, so 25 of cap 50 yields 0.5, which at weight
            // 2 gives 1; anything above 50 scores the full weight.
            float normalized = clamped / _s.HitPointsCap;
            return normalized * _s.HitPointsWeight;
        }

        public float GetChileFactorDefensiveValue(float chileFactor)
        {
            chileFactor = Mathf.Clamp01(chileFactor);
            return chileFactor * _s.ChileFactorWeight;
        }

        public float GetAttacksEnRouteDefensivePenalty(int attacksEnRoute)
        {
            // There is no clamp: each attack subtracts the weight, so three attacks at weight 1
            // give -3.
            return -1 * attacksEnRoute * _s.AttacksEnRouteWeight;
        }

        public float GetCountryNeighbourCountriesProductionValue(int neighbourCountries)
        {
            int clamped = Mathf.Clamp(neighbourCountries, 0, _s.NeighbourCountriesCap);
            return clamped * _s.CountryNeighbourCountriesWeight;
        }

        public float GetNationNeighbourCountriesProductionValue(int neighbourCountries)
        {
            int clamped = Mathf.Clamp(neighbourCountries, 0, _s.NeighbourCountriesCap);
            return clamped * _s.NationNeighbourCountriesWeight;
        }
        
        public float GetNationOffensiveRocketsValue(int attackersCount)
        {
            int clamped = Mathf.Clamp(attackersCount, 0, _s.OffendersCap);
            // With the default settings, three attackers clamp to 2 and score 2 × 3.5 = 7.
            return clamped * _s.OffensiveRocketValue;
        }

        public float GetNationRocketsVarietyValue(int rocketKinds)
        {
            // Returns the clamped kind count itself, with no weight applied.
            return Mathf.Clamp(rocketKinds, 0, _maxRocketTypes);
        }
        
        public float GetNationDefensiveRocketsValue(int defendersCount)
        {
            int clamped = Mathf.Clamp(defendersCount, 0, _s.DefendersCap);
            return clamped * _s.DefensiveRocketValue;
        }

        public float GetUtilisationProductionValue(float utilisation)
        {
            return Mathf.Clamp01(utilisation) * _s.UtilisationWeight;
        }

        public float GetSiloSaturationProductionValue(float siloSaturation)
        {
            // A saturation of 7 clamps to 5 and, at weight 4, scores 20.
            return Mathf.Clamp(siloSaturation, 0, _s.SiloSaturationCap) * _s.SiloSaturationWeight;
        }
    }
}
