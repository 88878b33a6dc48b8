/*
 * Scores a country as seen by a beholder id, weighted by a bot personality. A country that holds a
 * nation is scored by the nation algorithm, and a country without one by the country algorithm.
 * Both paths start from InitializePerception, which gathers graph adjacency, neighbour ownership,
 * rocket counts, hit points, attacks en route and activity progress from the injected sources.
 * Each score is then multiplied by the personality's matching bias.
 */
using System;
using System.Collections.Generic;
using Evdarel.Application;
using Evdarel.Bots.Personalities;
using Evdarel.Countries;
using Evdarel.Globe;
using Evdarel.Nations;
using Evdarel.Rockets;
using Evdarel.Rockets.Offenders;
using JetBrains.Annotations;
using UnityEngine;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.MVRP.Storage;

namespace Evdarel.Bots.Perception
{
	[UsedImplicitly]
	public sealed class NationValuePerceptionFactory : INationValuePerceptionFactory
	{
		private readonly Ralvevik.MVRP.Storage.IEntitiesStorage<INation> _nationsStorage;
		private readonly Ralvevik.MVRP.Storage.IEntitiesStorage<ICountry> _countriesStorage;
		private readonly IGlobeInfo _globeInfo;
		private readonly IAttacksEnRouteWatcher _attacksEnRouteWatcher;
		private readonly List<INation> _lookupCache;
		private readonly List<int> _idsLookup;
		private readonly ITilePerceptionAlgorithm _countryPerceptionAlgorithm;
		private readonly ITilePerceptionAlgorithm _nationPerceptionAlgorithm;

		public NationValuePerceptionFactory(Ralvevik.MVRP.Storage.IEntitiesStorage<INation> nationsStorage, Ralvevik.MVRP.Storage.IEntitiesStorage<ICountry> countriesStorage,
			IGlobeInfo globeInfo, IAttacksEnRouteWatcher attacksEnRouteWatcher, ITilePerceptionCalculation tilePerceptionCalculation)
		{
			_nationsStorage = nationsStorage.AssertNotNull();
			_countriesStorage = countriesStorage.AssertNotNull();
			_globeInfo = globeInfo.AssertNotNull();
			_attacksEnRouteWatcher = attacksEnRouteWatcher.AssertNotNull();

			_countryPerceptionAlgorithm = new CountryPerceptionAlgorithm(tilePerceptionCalculation);
			_nationPerceptionAlgorithm = new NationPerceptionAlgorithm(tilePerceptionCalculation);

			_lookupCache = new List<INation>();
			_idsLookup = new List<int>();
		}

		/// <summary>
		/// Looks first for a nation occupying the country and only then for the bare country. An id
		/// that matches neither throws ArgumentException.
		/// </summary>
		public INationValuePerception Create(int beholder, int countryId, IBotPersonality personality)
		{
			INation nation = _nationsStorage.FirstOrDefault(n => n.Country.GraphId == countryId);
			if (nation != null)
				return Create(beholder, nation, personality);

			ICountry country = _countriesStorage.FirstOrDefault(c => c.GraphId == countryId);

			if (country == null)
				throw new ArgumentException($"Nation value perception: requested country {countryId} does not exist!");

			return Create(beholder, country, personality);
		}

		/// <summary>
		/// No nation is passed, so rocket counts, silo capacity, owner and capital flag take their
		/// empty defaults.
		/// </summary>
		public INationValuePerception Create(int beholder, ICountry country, IBotPersonality personality)
		{
			NationValuePerception perception = InitializePerception(beholder, country, null);

			perception.Offense = _countryPerceptionAlgorithm.GetOffense(perception) * personality.OffensiveBias;
			perception.Defense = _countryPerceptionAlgorithm.GetDefense(perception) * personality.DefensiveBias;
			perception.Production = _countryPerceptionAlgorithm.GetProduction(perception) * personality.ProductionBias;

			return perception;
		}

		public INationValuePerception Create(int beholder, INation nation, IBotPersonality personality)
		{
			NationValuePerception perception = InitializePerception(beholder, nation.Country, nation);

			perception.Offense = _nationPerceptionAlgorithm.GetOffense(perception) * personality.OffensiveBias;
			perception.Defense = _nationPerceptionAlgorithm.GetDefense(perception) * personality.DefensiveBias;
			perception.Production = _nationPerceptionAlgorithm.GetProduction(perception) * personality.ProductionBias;

			return perception;
		}

		private NationValuePerception InitializePerception(int beholder, ICountry country, INation nation)
		{
			int tilesAdjacency = _globeInfo.Graph[country.GraphId].Count;
			AdjacencyInfo adjacency = GetNeighbouringCountries(country, beholder);
			// This local is named attackers, but it holds the cruise total, which is stored below
			// as DefendersCount.
			int attackers = nation?.Silos.GetRockets(WeaponType.Cruise).TotalCount ?? 0;
			int icbms = nation?.Silos.GetRockets(WeaponType.ICBM).TotalCount ?? 0;
			int irbms = nation?.Silos.GetRockets(WeaponType.IRBM).TotalCount ?? 0;
			// Counts the weapon types that have at least one rocket, from 0 to 3.
			int rocketsVariety = 0;
			rocketsVariety += attackers > 0 ? 1 : 0;
			rocketsVariety += irbms > 0 ? 1 : 0;
			rocketsVariety += icbms > 0 ? 1 : 0;

			// Without a nation the owner is -1 and the activity progress is 1, the same progress a
			// nation with no activity gets.
			return new NationValuePerception(country.GraphId, nation?.Owner ?? -1)
			{
				TilesAdjacency = tilesAdjacency,
				CountriesAdjacency = adjacency.Countries,
				SelfAdjacency = adjacency.Self,
				EnemiesAdjacency = adjacency.Enemies,
				HitPoints = country.HitPoints,
				WasDestroyed = country.WasDestroyed,
				IsCapital = nation?.IsCapital() ?? false,
				AttacksEnRoute = _attacksEnRouteWatcher.GetNumberOfAttacksOnCountry(country.GraphId),
				ChileFactor = _globeInfo.Tiles[country.GraphId].ChileFactor,
				DefendersCount = attackers,
				AttackersCount = Mathf.RoundToInt((irbms + icbms * 2f) / 1.5f),
				RocketsVariety = rocketsVariety,
				SiloCapacity = nation?.SiloCapacity ?? 0,
				ActivityProgress = nation?.Activity?.Progress ?? 1f
			};
		}

		/// <summary>
		/// Reuses the two list fields as buffers, so each call overwrites the previous call's
		/// lookup and calls must not overlap.
		/// </summary>
		private AdjacencyInfo GetNeighbouringCountries(ICountry country, int beholder)
		{
			_idsLookup.Clear();
			IReadOnlyList<int> adjacencies = _globeInfo.Graph[country.GraphId];
			_idsLookup.AddRange(adjacencies);
			// Fills _lookupCache with the nations whose country neighbours this one, and the loop
			// below splits them by owner.
			_nationsStorage.WhereNonAlloc(n => _idsLookup.Contains(n.Country.GraphId), _lookupCache);

			int self = 0;
			int enemies = 0;
			for (int i = 0; i < _lookupCache.Count; i++)
			{
				if (_lookupCache[i].Owner == beholder)
					++self;
				else
					++enemies;
			}

			// Countries counts the neighbours that hold no nation. Example: 5 neighbours, 3
			// holding nations and 2 of those owned by the beholder, give Countries 2, Enemies 1
			// and Self 2.
			return new AdjacencyInfo(adjacencies.Count - _lookupCache.Count, enemies, self);
		}

		private struct AdjacencyInfo
		{
			public int Countries { get; }
			public int Enemies { get; }
			public int Self { get; }

			public AdjacencyInfo(int countries, int enemies, int self)
			{
				Countries = countries;
				Enemies = enemies;
				Self = self;
			}
		}
	}
}
