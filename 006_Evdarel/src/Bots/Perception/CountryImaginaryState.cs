/*
 * Keeps one reusable scratch copy of each country, keyed by graph id, that bots can damage and
 * re-state during planning without touching the real country. The nested Repository builds its
 * dictionary lazily on first use from the countries storage and then follows the storage's Added
 * and Removed events. Create looks up the copy and resets it from the live country, and Dispose
 * detaches those events.
 */
using Evdarel.Application;
using System;
using System.Collections.Generic;
using Evdarel.Countries;
using Evdarel.GameActions;
using Ralvevik.BlindUtilities.DebugUtilities;
using JetBrains.Annotations;
using UnityEngine;
using Ralvevik.MVRP.Storage;

namespace Evdarel.Bots.Perception
{
    public sealed class CountryImaginaryState : NullModel, ICountry
    {
        private readonly ICountry _imagined;

		#region ICountry
		public int GraphId { get; private set; }
		public Vector3 Position { get; private set; }
		public float MaxHitPoints { get; set; }
		public float HitPoints { get; set; }
		public bool WasDestroyed { get; set; }
		public bool IsDestroyed { get; private set; }
		public bool PermanentlyBlocked { get; set; }
		public IGameAction StunAction { get; set; }
		public bool IsBusy { get; set; }
		public bool IsSelected { get; set; }
		public CountryState LastState { get; private set; }
		public CountryState State { get; set; }

		/// <summary>
		/// Only the copy changes. Damage that brings HitPoints to 0 or below clamps them to 0 and
		/// marks the copy destroyed: with 10 hit points, 15 damage does this, and so does exactly
		/// 10, since the check is strictly greater than 0. IsDestroyed keeps the value copied at
		/// refresh.
		/// </summary>
		public void DealDamage(float damage)
		{
			HitPoints -= damage;
			if (HitPoints > 0f)
			{
				return;
			}

			HitPoints = 0;
			WasDestroyed = true;
			State = CountryState.Destroyed;
		}
		#endregion

        /// <summary>
        /// Copies the lasting facts from the live country and resets the transient planning state;
        /// WasDestroyed is taken from the live IsDestroyed. It returns the same instance, so a
        /// second Create for a country discards changes made to the earlier result.
        /// </summary>
        private CountryImaginaryState Refresh()
		{
			GraphId = _imagined.GraphId;
			Position = _imagined.Position;
            MaxHitPoints = _imagined.MaxHitPoints;
			HitPoints = _imagined.HitPoints;
            WasDestroyed = _imagined.IsDestroyed;
            IsDestroyed = _imagined.IsDestroyed;
			PermanentlyBlocked = _imagined.PermanentlyBlocked;
            IsBusy = false;
            IsSelected = false;
			LastState = CountryState.Free;
            State = CountryState.Free;
            StunAction = null;
            return this;
        }

        private CountryImaginaryState(ICountry imagined)
        {
            _imagined = imagined.AssertNotNull(nameof(imagined));
            Refresh();
        }
        
        [UsedImplicitly]
        public class Repository : IDisposable
        {
            private readonly IEntitiesStorage<ICountry> _countriesStorage;
            
            private Dictionary<int, CountryImaginaryState> _countries;
            private Dictionary<int, CountryImaginaryState> Countries
            {
                get
                {
                    if (_countries != null)
                    {
                        return _countries;
                    }

                    // Assigned before the loop because OnCountryAdded goes through this getter and
                    // would otherwise re-enter the initialization.
                    _countries = new Dictionary<int, CountryImaginaryState>();
                    for (int i = 0; i < _countriesStorage.Entities.Count; i++)
                    {
                        var country = _countriesStorage.Entities[i];
                        OnCountryAdded(country);
                    }
                    _countriesStorage.Added += OnCountryAdded;
                    _countriesStorage.Removed += OnCountryRemoved;
                    return _countries;
                }
            }

            public Repository(IEntitiesStorage<ICountry> countriesStorage)
            {
                _countriesStorage = countriesStorage.AssertNotNull(nameof(countriesStorage));
            }

            private void OnCountryAdded(ICountry added)
            {
                // Indexer assignment replaces any copy with the same graph id instead of throwing.
                Countries[added.GraphId] = new CountryImaginaryState(added);
            }

            private void OnCountryRemoved(ICountry removed)
            {
                Countries.Remove(removed.GraphId);
            }

            public CountryImaginaryState Create(ICountry imagined)
            {
                // A graph id missing from the dictionary makes the indexer throw
                // KeyNotFoundException.
                return Countries[imagined.GraphId].Refresh();
            }

            public void Dispose()
            {
                _countriesStorage.Added -= OnCountryAdded;
                _countriesStorage.Removed -= OnCountryRemoved;
            }
        }
    }
}
