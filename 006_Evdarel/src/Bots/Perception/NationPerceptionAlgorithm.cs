/*
 * Turns a nation's perception data into offense, defense and production scores. Each score adds
 * the matching terms from the injected tile calculation and is floored at zero, so when penalties
 * outweigh the other terms the result is 0.
 */
using Ralvevik.BlindUtilities.DebugUtilities;
using UnityEngine;

namespace Evdarel.Bots.Perception
{
	public class NationPerceptionAlgorithm : ITilePerceptionAlgorithm
	{
		private readonly ITilePerceptionCalculation _calculation;

		public NationPerceptionAlgorithm(ITilePerceptionCalculation calculation)
		{
			_calculation = calculation.AssertNotNull();
		}

		public float GetOffense(INationValuePerception perception)
		{
			return Mathf.Max(
				_calculation.GetSelfAdjacencyOffensiveValue(perception.SelfAdjacency) +
				_calculation.GetNationOffensiveRocketsValue(perception.AttackersCount) +
				_calculation.GetNationRocketsVarietyValue(perception.RocketsVariety)
				, 0f);
		}

		public float GetDefense(INationValuePerception perception)
		{
			return Mathf.Max(
				_calculation.GetLowTilesAdjacencyDefensiveValue(perception.TilesAdjacency) +
				_calculation.GetLowEnemiesAdjacencyDefensiveValue(perception.EnemiesAdjacency) +
				_calculation.GetHitPointsDefensiveValue(perception.HitPoints) +
				_calculation.GetChileFactorDefensiveValue(perception.ChileFactor) +
				_calculation.GetAttacksEnRouteDefensivePenalty(perception.AttacksEnRoute) +
				_calculation.GetNationDefensiveRocketsValue(perception.DefendersCount)
				, 0f);
		}

		public float GetProduction(INationValuePerception perception)
		{
			// Utilisation is fed 1 minus the activity progress. Silo saturation is rockets held
			// over capacity, clamped to 0..1 with capacity floored at 1. Example: 3 attackers and
			// 2 defenders in 4 slots give 4 / 4 = 1, and capacity 0 gives 0 / 1 = 0.
			return Mathf.Max(
				_calculation.GetNationNeighbourCountriesProductionValue(perception.CountriesAdjacency) +
				_calculation.GetUtilisationProductionValue(1f - perception.ActivityProgress) +
				_calculation.GetSiloSaturationProductionValue(Mathf.Clamp(perception.AttackersCount + perception.DefendersCount, 0, perception.SiloCapacity) / Mathf.Max(perception.SiloCapacity, 1f))
				, 0f);
		}
	}
}
