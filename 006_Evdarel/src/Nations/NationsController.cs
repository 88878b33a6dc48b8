/*
 * Creates nations when a superpower claims a country and wires up each nation as it enters the
 * nation storage. ClaimCapital and ClaimNation refuse countries already held, prepare the country
 * and build the model. Setup runs from the storage's Added event rather than from MakeNation: the
 * nation is grouped by owner, gets its commands, and subscribes to country and superpower
 * properties. Those subscriptions are released when the nation is disposed. Removal frees the
 * country and ungroups the nation.
 */
using System;
using System.Collections.Generic;
using Evdarel.Countries;
using Evdarel.Constructions;
using Evdarel.Expanding;
using Evdarel.Rockets;
using Evdarel.Superpowers;
using Ralvevik.MVRP.Model;
using Ralvevik.MVRP.Storage;
using Evdarel.GameActions;
using Evdarel.Utilities.Logging;
using JetBrains.Annotations;
using UnityEngine;
using UniRx;
using Ralvevik.BlindUtilities.DebugUtilities;

namespace Evdarel.Nations
{
    [UsedImplicitly]
    public sealed class NationsController : INationsController, IDisposable
    {
        readonly QuickDefendCommand.Factory _quickDefendFactory;
        readonly ManualDefendCommand.Factory _manualDefendFactory;
        
        /// <summary>
        /// Nations keyed by owning superpower id. A list is created on a superpower's first nation
        /// and stays even after it empties.
        /// </summary>
        readonly Dictionary<int, IList<INation>> _superpowerNations = new Dictionary<int, IList<INation>>();

        readonly IEntitiesStorage<ISuperpower> _superpowersStorage;
        
        readonly ExpandCommand.Factory _expansionFactory;
        readonly AttackCommand.Factory _attackFactory;
        readonly ConstructCommand.Factory _buildFactory;
        readonly DeconstructCommand.Factory _deconstructFactory;

        readonly IModelFactory<INation, ICountry, NationSilos, int> _nationsFactory;
        readonly IEntitiesStorage<INation> _nationsStorage;

        readonly ICountryController _countryController;

        public NationsController(IModelFactory<INation, ICountry, NationSilos, int> nationsFactory, IEntitiesStorage<INation> nationsStorage,
            IEntitiesStorage<ISuperpower> superpowersStorage, ICountryController countryController,
            ExpandCommand.Factory expansionFactory, AttackCommand.Factory attackFactory, ConstructCommand.Factory buildFactory, DeconstructCommand.Factory deconstructFactory, QuickDefendCommand.Factory quickDefendFactory, ManualDefendCommand.Factory manualDefendFactory)
        {
            _nationsFactory = nationsFactory.AssertNotNull(nameof(nationsFactory));
            _nationsStorage = nationsStorage.AssertNotNull(nameof(nationsStorage));
            _superpowersStorage = superpowersStorage.AssertNotNull(nameof(superpowersStorage));
            _countryController = countryController.AssertNotNull(nameof(countryController));
            _expansionFactory = expansionFactory.AssertNotNull(nameof(expansionFactory));
            _attackFactory = attackFactory.AssertNotNull(nameof(attackFactory));
            _buildFactory = buildFactory.AssertNotNull(nameof(buildFactory));
            _quickDefendFactory = quickDefendFactory.AssertNotNull(nameof(quickDefendFactory));
            _manualDefendFactory = manualDefendFactory.AssertNotNull(nameof(manualDefendFactory));
            _deconstructFactory = deconstructFactory.AssertNotNull(nameof(deconstructFactory));
            _nationsStorage.Added += OnNationAdded;
            _nationsStorage.Removed += OnNationRemoved;
        }

        /// <summary>
        /// Linear scan over all nations by country graph id. Returns null when no nation holds the
        /// country.
        /// </summary>
        public INation GetNationByCountryId(int countryId)
        {
            for (int i = 0; i < _nationsStorage.Entities.Count; i++)
                if (_nationsStorage.Entities[i].Country.GraphId == countryId)
                    return _nationsStorage.Entities[i];

            return null;
        }

        public INation ClaimCapital(int superpowerId, int countryId)
        {
            INation nation = ClaimCountry(superpowerId, countryId, true);
            
            _superpowersStorage.FirstOrDefault(s => s.StaticData.SuperpowerId == superpowerId).Capital = nation;
            
            return nation;
        }

        public INation ClaimNation(int superpowerId, int countryId)
        {
            return ClaimCountry(superpowerId, countryId, false);
        }

        /// <summary>
        /// A country already held by any nation cannot be claimed again; the attempt is logged and
        /// null is returned.
        /// </summary>
        INation ClaimCountry(int superpowerId, int countryId, bool asCapital)
        {
            INation existingNation = GetNationByCountryId(countryId);
            if (existingNation != null)
            {
                BlindLog.Warning($"Player {superpowerId} tried to claim country {countryId} that was already claimed by power: {existingNation.Owner}");
                return null;
            }

            return MakeNation(superpowerId, countryId, asCapital);
        }

        INation MakeNation(int superpowerId, int countryId, bool asCapital)
        {
            // The country is prepared for the new owner before the nation is built around it. Its
            // state switches to Nation only after the model exists.
            ICountry country = _countryController.PrepareForNation(countryId, asCapital, superpowerId);
            INation nation = _nationsFactory.Create(country, new NationSilos(), superpowerId);

            country.State = CountryState.Nation;

            return nation;
        }

        /// <summary>
        /// Capitals get one extra slot, and capacity then scales with the remaining share of hit
        /// points, rounded up. With base 4, a capital at 30 of 100 HP gets ceil(5 × 0.3) = 2, while
        /// a non-capital at full HP gets 4 and one at 0 HP gets 0.
        /// </summary>
        static void RefreshSiloCapacity(INation nation, int maxCapacity, float hitPoints)
        {
            maxCapacity += nation.IsCapital() ? 1 : 0;
            nation.SetSiloCapacity(Mathf.CeilToInt(maxCapacity * hitPoints / nation.Country.MaxHitPoints));
        }

        void OnNationAdded(INation nation)
        {
            // On a superpower's first nation, the new list is stored and also assigned to the
            // local variable, so the Add below always has a target.
            if (!_superpowerNations.TryGetValue(nation.Owner, out IList<INation> nations))
                _superpowerNations[nation.Owner] = nations = new List<INation>();

            nations.Add(nation);

            nation.AttackCommand = _attackFactory.Create(nation);
            nation.ExpandCommand = _expansionFactory.Create(nation);
            nation.BuildCommand = _buildFactory.Create(nation);
            nation.DeconstructCommand = _deconstructFactory.Create(nation);
            nation.QuickDefendCommand = _quickDefendFactory.Create(nation);
            nation.ManualDefendCommand = _manualDefendFactory.Create(nation);

            CompositeDisposable disposables = new CompositeDisposable();

            // Every State change is checked against IsDestroyed rather than the emitted value, and
            // a destroyed country disposes its nation.
            nation.Country.GetProperty<CountryState>(nameof(CountryModel.State))
                .Where(state => nation.Country.IsDestroyed)
                .Subscribe(_ => nation.Dispose())
                .AddTo(disposables);

            // A stun with no running activity becomes the activity. A stun over a running non-stun
            // activity lowers its speed multiplier by 1, and clearing the stun raises it by 1
            // again. A multiplier of 1 therefore drops to 0 while stunned and returns to 1
            // afterwards.
            nation.Country.GetProperty<IGameAction>(nameof(CountryModel.StunAction))
                .Subscribe(action =>
                {
                    if (nation.Activity == null)
                        nation.Activity = nation.Country.StunAction;
                    else if (nation.Activity.Type != GameActionType.Stun)
                        nation.Activity.SpeedMultiplier += action != null ? -1 : 1;
                })
                .AddTo(disposables);

            nation.GetProperty<IGameAction>(nameof(NationModel.Activity))
                .Subscribe(action => nation.Country.IsBusy = action != null)
                .AddTo(disposables);

            // Capacity is recomputed whenever the owner's SiloCapacity or the country's HitPoints
            // changes. CombineLatest waits until both have produced a value before the first
            // update.
            _superpowersStorage.FirstOrDefault(s => s.StaticData.SuperpowerId == nation.Owner)
                .GetProperty<int>(nameof(SuperpowerModel.SiloCapacity))
                .CombineLatest(nation.Country.GetProperty<float>(nameof(CountryModel.HitPoints))
                , (maxCapacity, hitPoints) => new { maxCapacity, hitPoints })
                .Subscribe(data => RefreshSiloCapacity(nation, data.maxCapacity, data.hitPoints))
                .AddTo(disposables);

            // The disposables are tied to the nation's lifetime, so its subscriptions are torn
            // down together when it is disposed.
            nation.Disposing += _ => disposables.Dispose();
        }

        void OnNationRemoved(INation nation)
        {
            nation.Country.IsBusy = false;

            // Relies on OnNationAdded having already created the owner's list.
            _superpowerNations[nation.Owner].Remove(nation);
        }

        /// <summary>
        /// Detaches from the storage events subscribed in the constructor.
        /// </summary>
        public void Dispose()
        {
            _nationsStorage.Added -= OnNationAdded;
            _nationsStorage.Removed -= OnNationRemoved;
        }
    }
}
