/*
 * Keeps an expansion command for one nation that targets a country by graph id, and tracks which
 * neighbouring countries are still free to expand into. The free set starts as the nation's graph
 * neighbours minus every country a stored nation occupies. It then shrinks and grows as nations
 * and expansions are added to or removed from their storages. Each free country's state is
 * watched, and a CanExecute-changed notification fires when a watched state changes or the set
 * turns empty or non-empty. Dispose drops these subscriptions and storage handlers.
 */
using System;
using System.Collections.Generic;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.MVRP.Command;
using Ralvevik.MVRP.Model;
using Ralvevik.MVRP.Storage;
using Evdarel.Countries;
using Evdarel.GameActions;
using Evdarel.Globe;
using Evdarel.Nations;
using JetBrains.Annotations;
using UniRx;
using Zenject;
using Observable = UniRx.Observable;

namespace Evdarel.Expanding
{
    [UsedImplicitly]
    public sealed class ExpandCommand : Command<int>, IExpandCommand
    {
        [UsedImplicitly]
        public class Factory : PlaceholderFactory<INation, ExpandCommand>
        {}

        /// <summary>
        /// True when at least one free neighbour passes CanExecute for its id; an empty set gives
        /// false.
        /// </summary>
        public bool IsAvailable
        {
            get
            {
                foreach (var graphId in _nearbyCountries)
                {
                    if (CanExecute(graphId))
                        return true;
                }

                return false;
            }
        }

        private readonly IEntitiesStorage<IExpansion> _expansionsStorage;
        private readonly IEntitiesStorage<INation> _nationsStorage;
        private readonly IExpansionController _expansionController;
        private readonly IGlobeInfo _globe;
        private readonly INation _nation;
        /// <summary>
        /// Graph ids of neighbours not occupied by any stored nation; each id has a matching entry
        /// in _subscriptions.
        /// </summary>
        private readonly HashSet<int> _nearbyCountries;
        private readonly IEntitiesStorage<ICountry> _countriesStorage;
        private readonly DictionaryDisposable<int, IDisposable> _subscriptions;

        public ExpandCommand(IEntitiesStorage<ICountry> countriesStorage, IEntitiesStorage<INation> nationsStorage,
            IEntitiesStorage<IExpansion> expansionsStorage, IGlobeInfo globe, IExpansionController expansionController,
            INation nation)
        {
            _countriesStorage = countriesStorage.AssertNotNull();
            _nationsStorage = nationsStorage.AssertNotNull();
            _expansionsStorage = expansionsStorage.AssertNotNull();
            _expansionController = expansionController.AssertNotNull();
            _globe = globe.AssertNotNull();
            _nation = nation.AssertNotNull();
            _subscriptions = new DictionaryDisposable<int, IDisposable>();
            
            // Start from the neighbours of the nation's own node, then strip every node a stored
            // nation occupies.
            _nearbyCountries = new HashSet<int>(globe.Graph[_nation.GraphId]); // LINQ avoidance
            for (int i = 0, count = _nationsStorage.Entities.Count; i < count; i++) // LINQ avoidance
                _nearbyCountries.Remove(_nationsStorage.Entities[i].GraphId);
            
            // Each starting free country gets a subscription here, so a later RemoveNearbyCountry
            // has an entry to drop.
            foreach (var graphId in _nearbyCountries)
            {
                ListenToCountryStateChange(graphId);
            }

            _nationsStorage.Added += OnNationAdded;
            _nationsStorage.Removed += OnNationRemoved;
            _expansionsStorage.Added += OnExpansionAdded;
            _expansionsStorage.Removed += OnExpansionRemoved;
        }

        /// <summary>
        /// Only one activity per nation: while an activity is set, no expansion is allowed;
        /// otherwise the controller decides for the target in Value.
        /// </summary>
        public override bool CanExecute()
        {
            if (_nation.Activity != null)
                return false;
            return _expansionController.CanExpandTo(_nation, Value);
        }

        protected override void ExecuteImpl()
        {
            // Storing the returned activity blocks further executions until Activity is set back
            // to null.
            _nation.Activity = _expansionController.Expand(_nation, Value, _nation.Owner);
        }

        private void OnExpansionRemoved(IExpansion expansion)
        {
            // A removed expansion frees its target again, but only if that country borders this
            // nation.
            if (!_globe.AreNeighbours(_nation.GraphId, expansion.TargetCountryId))
                return;
            AddNearbyCountry(expansion.TargetCountryId);
        }

        private void OnNationRemoved(INation nation)
        {
            if (!_globe.AreNeighbours(_nation.GraphId, nation.GraphId))
                return;
            AddNearbyCountry(nation.GraphId);
        }

        private void OnExpansionAdded(IExpansion expansion)
        {
            // Adding is not filtered by adjacency, because RemoveNearbyCountry just returns when
            // the id is not in the set.
            RemoveNearbyCountry(expansion.TargetCountryId);
        }

        private void OnNationAdded(INation nation)
        {
            RemoveNearbyCountry(nation.GraphId);
        }

        private void AddNearbyCountry(int graphId)
        {
            // HashSet.Add returns false for an id already present, which also avoids adding a
            // second subscription under the same key.
            if (!_nearbyCountries.Add(graphId))
                return;
            // A count of one after adding means the set went from empty to non-empty, so
            // IsAvailable may have flipped.
            if (_nearbyCountries.Count == 1)
                NotifyCanExecuteChanged();
            ListenToCountryStateChange(graphId);
        }

        private void ListenToCountryStateChange(int graphId)
        {
            // Skip(1) drops the first value the property stream emits, so only later state changes
            // raise a notification.
            IDisposable subscription = _countriesStorage.FirstOrDefault(c => c.GraphId == graphId)
                .GetProperty<CountryState>(nameof(ICountry.State))
                .Skip(1)
                .Subscribe(_ => NotifyCanExecuteChanged());

            _subscriptions.Add(graphId, subscription);
        }

        private void RemoveNearbyCountry(int graphId)
        {
            if (!_nearbyCountries.Remove(graphId))
                return;
            // Reaching zero means no free neighbour is left, so listeners are told that
            // availability changed.
            if (_nearbyCountries.Count == 0)
                NotifyCanExecuteChanged();
            _subscriptions.Remove(graphId);
        }

        public void Dispose()
        {
            // Subscriptions are released first, then the handlers are detached so no further
            // storage event touches the set.
            _subscriptions.Dispose();
            
            _nationsStorage.Added -= OnNationAdded;
            _nationsStorage.Removed -= OnNationRemoved;
            _expansionsStorage.Added -= OnExpansionAdded;
            _expansionsStorage.Removed -= OnExpansionRemoved;
        }
    }
}
