/*
 * Watches the player's superpower during a game session and fires the conquer achievement once it
 * holds every country its requirement lists. It waits for the session's selected superpower to
 * appear in storage and looks up that superpower's conquer requirement. It then subscribes to
 * additions and removals in the superpower's nation collection. A set of countries still to
 * conquer shrinks as nations are gained and grows as they are lost. Reaching empty reports the
 * achievement and disposes the tracker.
 */
using System;
using System.Collections.Generic;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.MVRP.Storage;
using Evdarel.Game.Session;
using Evdarel.Nations;
using Evdarel.Superpowers;
using JetBrains.Annotations;
using UniRx;

namespace Evdarel.Achievements
{
    [UsedImplicitly]
    public sealed class ConquerAchievementTracker : IDisposable
    {
        private readonly IConquerAchievementReporter _conquerAchievementReporter;
        private readonly IAchievementsDatabase _database;
        private readonly IEntitiesStorage<ISuperpower> _superpowersStorage;
        private readonly ISingletonStorage<IGameSession> _sessionStorage;
        private readonly CompositeDisposable _subscriptions;
        
        private string _superpowerName;
        /// <summary>
        /// Fixed list of required country ids, used to filter nation events down to countries that
        /// matter.
        /// </summary>
        private HashSet<int> _originallyRequiredCountries;
        /// <summary>
        /// Required countries not currently held. The tracker reports only after a gain leaves this
        /// set empty.
        /// </summary>
        private HashSet<int> _countriesToConquer;

        public ConquerAchievementTracker(IAchievementsDatabase database, ISingletonStorage<IGameSession> sessionStorage,
            IEntitiesStorage<ISuperpower> superpowersStorage, IConquerAchievementReporter conquerAchievementReporter)
        {
            _database = database.AssertNotNull();
            _sessionStorage = sessionStorage.AssertNotNull();
            _superpowersStorage = superpowersStorage.AssertNotNull();
            _superpowersStorage.Added += OnSuperpowerAdded;
            _conquerAchievementReporter = conquerAchievementReporter.AssertNotNull();
            _subscriptions = new CompositeDisposable();
        }
        
        public void Dispose()
        {
            _subscriptions?.Dispose();
            _superpowersStorage.Added -= OnSuperpowerAdded;
        }

        /// <summary>
        /// Ignores every superpower except the one selected in the current session description.
        /// </summary>
        private void OnSuperpowerAdded(ISuperpower superpower)
        {
            int currentSuperpowerId = _sessionStorage.Value.Description.SelectedSuperpower;
            if (superpower.StaticData.SuperpowerId != currentSuperpowerId)
            {
                return;
            }
            
            // Unsubscribes after the first matching superpower, so tracking is set up at most once
            // per tracker.
            _superpowersStorage.Added -= OnSuperpowerAdded;
            
            // A superpower without a conquer requirement leaves the tracker idle, with no
            // subscriptions.
            if (!_database.TryGetConquerRequirement(superpower.StaticData.Name, out ConquerRequirement conquerRequirement))
            {
                return;
            }

            StartTrackingConquers(superpower, conquerRequirement);
        }
        
        private void StartTrackingConquers(ISuperpower superpower, ConquerRequirement conquerRequirement)
        {
            _superpowerName = superpower.StaticData.Name;
            // Both sets start with the requirement's ids. Nations already held before the
            // subscription are not treated as conquered, because only add events shrink the set.
            _originallyRequiredCountries = new HashSet<int>(conquerRequirement.CountryIds);
            _countriesToConquer = new HashSet<int>(_originallyRequiredCountries);
            UniRx.ReactiveCollection<INation> nations = superpower.GetCollection<INation>("Nations");
            // Events carry the nation's GraphId, which is matched against the requirement's
            // country ids.
            nations.ObserveAdd().Select(evt => evt.Value.GraphId).Where(id => _originallyRequiredCountries.Contains(id))
                .Subscribe(OnCountryConquered).AddTo(_subscriptions);
            nations.ObserveRemove().Select(evt => evt.Value.GraphId).Where(id => _originallyRequiredCountries.Contains(id))
                .Subscribe(OnCountryLost).AddTo(_subscriptions);
        }

        /// <summary>
        /// Losing a required country puts it back in the set. Adding an id already present has no
        /// effect.
        /// </summary>
        private void OnCountryLost(int countryId)
        {
            _countriesToConquer.Add(countryId);
        }

        private void OnCountryConquered(int countryId)
        {
            // Returns early if the country was not pending, such as a repeated add, or if other
            // countries remain. Example: required {1, 2}; gaining 1 leaves {2}; gaining 2 empties
            // the set and reports.
            if (!_countriesToConquer.Remove(countryId) || _countriesToConquer.Count > 0)
            {
                return;
            }

            _conquerAchievementReporter.OnConquerAchievementUnlocked(_superpowerName);
            // Dispose drops the nation subscriptions, so the achievement is reported at most once
            // per tracker.
            Dispose();
        }
    }
}
