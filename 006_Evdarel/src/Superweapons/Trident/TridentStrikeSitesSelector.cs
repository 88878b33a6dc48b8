/*
 * Chooses where Trident warheads land. It gathers damage points within an angle of the target and
 * reduces them to distinct countries. It sorts the nations of those countries by their relation to
 * the owner, then hands out positions by priority. Enemy capitals come first, then enemy nations
 * with an activity, other enemy nations, unmatched countries, ally capitals and ally nations. When
 * more targets are asked for than positions exist, the order wraps around. Each chosen position
 * gets spread added.
 */
using System.Collections.Generic;
using System.Linq;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.MVRP.Storage;
using Evdarel.Countries.DamageSystem;
using Evdarel.Diplomacy;
using Evdarel.Nations;
using Evdarel.Rockets;
using Evdarel.Superpowers;
using JetBrains.Annotations;
using UnityEngine;

namespace Evdarel.Superweapons.Trident
{
	[UsedImplicitly]
	public sealed class TridentStrikeSitesSelector
	{
		readonly IEntitiesStorage<Countries.ICountry>          _countriesStorage;
		readonly IDamagePointMesh                              _pointMesh;
		readonly IEntitiesStorage<INation>                     _nationsStorage;
		readonly ISingletonStorage<IWorldDiplomacy>            _diplomacyStorage;
		/// <summary>
		/// These lists are reused across calls and cleared or refilled each time, so their contents
		/// last only until the next SelectStrikeSites call.
		/// </summary>
		readonly List<DamagePointDistance> _damagePoints;
		/// <summary>
		/// This starts as the distinct country ids in range. RefreshLookups removes each id matched
		/// to a nation, so afterwards it holds only ids with no matching nation.
		/// </summary>
		readonly List<int>                 _countries;
		readonly List<Vector3>             _capitals;
		readonly List<Vector3>             _busyEnemyNations;
		readonly List<Vector3>             _enemyNations;
		readonly List<Vector3>             _allyCapitals;
		readonly List<Vector3>             _allyNations;
		readonly List<int>                 _ownNations;

		public TridentStrikeSitesSelector(IDamagePointMesh pointMesh, IEntitiesStorage<INation> nationsStorage, IEntitiesStorage<Countries.ICountry> countriesStorage, ISingletonStorage<IWorldDiplomacy> diplomacyStorage)
		{
			_pointMesh          = pointMesh.AssertNotNull();
			_nationsStorage     = nationsStorage.AssertNotNull();
			_countriesStorage   = countriesStorage.AssertNotNull();
			_diplomacyStorage   = diplomacyStorage.AssertNotNull();

			_damagePoints     = new List<DamagePointDistance>();
			_countries        = new List<int>();
			_capitals         = new List<Vector3>();
			_busyEnemyNations = new List<Vector3>();
			_enemyNations     = new List<Vector3>();
			_allyCapitals     = new List<Vector3>();
			_allyNations      = new List<Vector3>();
			_ownNations       = new List<int>();
		}

		public List<Vector3> SelectStrikeSites(ITrident trident, int targetsCount, float angleRange)
		{
			// The angle in degrees is passed divided by 180, e.g. 45 becomes 0.25.
			_pointMesh.GetInRangeNonAlloc(trident.Target, angleRange / 180f, _damagePoints);

			_countries.Clear();
			_countries.AddRange(_damagePoints.Select(p => p.Point.CountryId).Distinct());
			var allocation = new List<Vector3>();
			int allCountries = _countries.Count;
			if (allCountries == 0)
				return allocation;

			RefreshLookups(trident.Owner, _countries);

			// This compares against the count taken before RefreshLookups drains _countries. When
			// every country in range belongs to the owner, nothing is targeted.
			if (_ownNations.Count == allCountries)
				return allocation;

			// Example of wrap-around: with only 2 enemy capitals and 1 ally nation, indices 0, 1,
			// 2 and 3 give capital 0, capital 1, the ally nation, then capital 0 again.
			for (int i = 0; i < targetsCount; i++)
			{
				allocation.Add(RocketsUtility.AddSpread(GetFromLookupsByIndex(i)));
			}

			return allocation;
		}

		void RefreshLookups(ISuperpower superpower, List<int> countriesInRange)
		{
			_capitals.Clear();
			_busyEnemyNations.Clear();
			_enemyNations.Clear();
			_allyCapitals.Clear();
			_allyNations.Clear();
			_ownNations.Clear();
			// With no treaty the alliance is empty, so every owner other than the superpower
			// counts as an enemy.
			var alliance = _diplomacyStorage.Value.GetPowersTreaty(superpower)?.ParticipatingPowers.Select(p => p.StaticData.SuperpowerId).ToList();
		
			if (alliance == null)
				alliance = new List<int>();

			// The loop stops once every country in range is matched. Removing matched ids also
			// stops a second nation with the same GraphId from being counted.
			for (int i = 0; i < _nationsStorage.Entities.Count && countriesInRange.Count > 0; i++)
			{
				var    nation = _nationsStorage.Entities[i];
				if (!countriesInRange.Remove(nation.GraphId))
					continue;
				
				// Capitals of non-allies go to _capitals whether or not they have an activity. The
				// activity split therefore applies only to enemy non-capitals.
				if (nation.Owner == superpower.StaticData.SuperpowerId)
					_ownNations.Add(nation.GraphId);
				else if (!alliance.Contains(nation.Owner) && nation.IsCapital())
					_capitals.Add(nation.Country.Position);
				else if (alliance.Contains(nation.Owner))
				{
					if(nation.IsCapital())
						_allyCapitals.Add(nation.Country.Position);
					else
						_allyNations.Add(nation.Country.Position);
				}
				else if (nation.Activity != null)
					_busyEnemyNations.Add(nation.Country.Position);
				else
					_enemyNations.Add(nation.Country.Position);
			}
		}
	
		Vector3 GetFromLookupsByIndex(int index)
		{
			_ = index;
			if(index < _capitals.Count)
				return _capitals[index];
			index -= _capitals.Count;
			if(index < _busyEnemyNations.Count)
				return _busyEnemyNations[index];
			index -= _busyEnemyNations.Count;
			if(index < _enemyNations.Count)
				return _enemyNations[index];
			index -= _enemyNations.Count;
			// These ids matched no nation, so their position is looked up in the country storage.
			if(index < _countries.Count)
				return _countriesStorage.FirstOrDefault(c => c.GraphId == _countries[index]).Position;
			index -= _countries.Count;
			if(index < _allyCapitals.Count)
				return _allyCapitals[index];
			index -= _allyCapitals.Count;
			if(index < _allyNations.Count)
				return _allyNations[index];
			index -= _allyNations.Count;
		
			// An index past all lists restarts from the front, reduced by their total size, which
			// gives the wrap-around.
			return GetFromLookupsByIndex(index);
		}
	}
}
