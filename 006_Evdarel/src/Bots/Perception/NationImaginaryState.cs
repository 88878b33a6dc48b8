/*
 * Gives a copy of a nation's state that can be changed without touching the real nation. Refresh
 * rebuilds the copy from the real nation: the country comes through the country repository, and
 * new silos take only the ready rocket counts. Owner, activity, silo capacity, capital flag and
 * commands are copied directly. The nested Repository keeps one copy per stored nation. It builds
 * them lazily on first use and keeps them in step with the storage's Added and Removed events.
 * Create refreshes and returns that same instance each time.
 */
using System;
using System.Collections.Generic;
using Evdarel.Application;
using Evdarel.Constructions;
using Evdarel.Countries;
using Evdarel.Data;
using Evdarel.Expanding;
using Evdarel.GameActions;
using Evdarel.Nations;
using Evdarel.Rockets;
using Evdarel.Superpowers;
using JetBrains.Annotations;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.MVRP.Command;
using Ralvevik.MVRP.Storage;
using UnityEngine;

namespace Evdarel.Bots.Perception
{
	public class NationImaginaryState : NullModel, INation
	{
		private readonly INation _imagined;
		private readonly ISuperpower _superpower;
		private readonly CountryImaginaryState.Repository _countryRepository;
		private readonly int _maxSiloCapacity;
		private bool _isCapital;

		public ICountry Country { get; private set; }

		public NationSilos Silos { get; private set; }

		public int Owner { get; private set; }

		public IGameAction Activity { get; set; }

		public IExpandCommand ExpandCommand { get; set; }

		public IAttackCommand AttackCommand { get; set; }

		public IBuildCommand BuildCommand { get; set; }

		public IValidatingCommand QuickDefendCommand { get; set; }

		public ICommand<Evdarel.Rockets.Offenders.IOffender> ManualDefendCommand { get; set; }

		public ICommand DeconstructCommand { get; set; }

		public int GraphId => Country?.GraphId ?? 0;

		public int SiloCapacity { get; private set; }

		private NationImaginaryState(INation imagined, ISuperpower superpower, CountryImaginaryState.Repository countryRepository, int maxSiloCapacity)
		{
			_imagined = imagined.AssertNotNull();
			_countryRepository = countryRepository.AssertNotNull();
			_superpower = superpower.AssertNotNull();
			_maxSiloCapacity = maxSiloCapacity;

			Refresh();
		}

		public void SetSiloCapacity(int value)
		{
			SiloCapacity = value;
		}

		/// <summary>
		/// The limit is the superpower's silo capacity plus one for a capital, capped by the static
		/// maximum. Example: capacity 3 on a capital with a maximum of 4 gives 4, and with a
		/// maximum of 3 it gives 3.
		/// </summary>
		public int GetMaxSiloCapacity()
		{
			return Mathf.Min(_superpower.SiloCapacity + (IsCapital() ? 1 : 0), _maxSiloCapacity);
		}

		public bool IsCapital() => _isCapital;

		/// <summary>
		/// Discards any earlier changes to the copy: the silos are rebuilt and each copied field is
		/// overwritten from the real nation.
		/// </summary>
		private NationImaginaryState Refresh()
		{
			Country = _countryRepository.Create(_imagined.Country);
			Silos = new NationSilos();
			// Only the ready counts of the three weapon types are carried into the new silos.
			Silos.GetRockets(WeaponType.Cruise).ModifyReadyCount(_imagined.Silos.GetRockets(WeaponType.Cruise).ReadyCount);
			Silos.GetRockets(WeaponType.ICBM).ModifyReadyCount(_imagined.Silos.GetRockets(WeaponType.ICBM).ReadyCount);
			Silos.GetRockets(WeaponType.IRBM).ModifyReadyCount(_imagined.Silos.GetRockets(WeaponType.IRBM).ReadyCount);
			Owner = _imagined.Owner;

			// Removes the handler from the previously copied activity so repeated refreshes leave
			// no handler behind on it.
			if (Activity != null)
				Activity.Disposing -= OnActivityDisposing;

			// If the real nation has no activity, the copy has none either.
			Activity = _imagined.Activity;
			if (Activity != null)
			{
				Activity.Disposing += OnActivityDisposing;
			}

			SiloCapacity = _imagined.SiloCapacity;
			_isCapital = _imagined.IsCapital();
			ExpandCommand = _imagined.ExpandCommand;
			AttackCommand = _imagined.AttackCommand;
			BuildCommand = _imagined.BuildCommand;
			QuickDefendCommand = _imagined.QuickDefendCommand;
			ManualDefendCommand = _imagined.ManualDefendCommand;
			DeconstructCommand = _imagined.DeconstructCommand;

			return this;
		}

		/// <summary>
		/// Clears the copied activity once it is disposed, so the copy stops pointing at it.
		/// </summary>
		private void OnActivityDisposing(Ralvevik.MVRP.Model.IModel a)
		{
			Activity = null;
		}

		[UsedImplicitly]
		public class Repository : IDisposable
		{
			private readonly Ralvevik.MVRP.Storage.IEntitiesStorage<INation> _nationsStorage;
			private Dictionary<INation, NationImaginaryState> _nations;
			private readonly CountryImaginaryState.Repository _countryRepository;
			private readonly Ralvevik.MVRP.Storage.IEntitiesStorage<ISuperpower> _superpowersStorage;
			private readonly StaticData _staticData;

			private Dictionary<INation, NationImaginaryState> Nations
			{
				get
				{
					if (_nations != null)
						return _nations;

					// The field is assigned before the loop because OnNationAdded reads Nations
					// itself. This way it gets this dictionary instead of entering the build
					// again.
					_nations = new Dictionary<INation, NationImaginaryState>();

					for (int i = 0; i < _nationsStorage.Entities.Count; i++)
					{
						INation nation = _nationsStorage.Entities[i];
						OnNationAdded(nation);
					}

					_nationsStorage.Added += OnNationAdded;
					_nationsStorage.Removed += OnNationRemoved;
					return _nations;
				}
			}

			public Repository(Ralvevik.MVRP.Storage.IEntitiesStorage<INation> nationsStorage, Ralvevik.MVRP.Storage.IEntitiesStorage<ISuperpower> superpowersStorage, CountryImaginaryState.Repository countryRepository, StaticData staticData)
			{
				_nationsStorage = nationsStorage.AssertNotNull();
				_countryRepository = countryRepository.AssertNotNull();
				_superpowersStorage = superpowersStorage.AssertNotNull();
				_staticData = staticData.AssertNotNull();
			}

			/// <summary>
			/// Hands back the same cached instance for a given nation, reset by Refresh. A nation
			/// not held in the dictionary makes the indexer throw KeyNotFoundException.
			/// </summary>
			public NationImaginaryState Create(INation imagined)
			{
				return Nations[imagined].Refresh();
			}

			private void OnNationAdded(INation added)
			{
				// The owning superpower is found by matching its static SuperpowerId against the
				// nation's Owner. The indexer assignment below replaces any copy already held for
				// that nation.
				ISuperpower superpower = _superpowersStorage.FirstOrDefault(s => s.StaticData.SuperpowerId == added.Owner);
				Nations[added] = new NationImaginaryState(added, superpower, _countryRepository, _staticData.MaxSiloCapacity);
			}

			private void OnNationRemoved(INation removed)
			{
				Nations.Remove(removed);
			}

			/// <summary>
			/// Only unsubscribes from the storage events, and the cached copies stay in the
			/// dictionary.
			/// </summary>
			public void Dispose()
			{
				_nationsStorage.Added -= OnNationAdded;
				_nationsStorage.Removed -= OnNationRemoved;
			}
		}
	}
}
