/*
 * Creates and manages the globe's countries. Initialize builds one country per globe tile through
 * the country factory, but only when the session has no game save. The public methods find
 * countries by GraphId in the countries storage and apply damage, stuns, permanent blocking or
 * nation setup. A stun is driven by a game action from the action factory, and SubscribeStunAction
 * ends it either when that action completes or when the country becomes destroyed. Countries added
 * to the storage already in the Cobalt state get the same subscription through the Added handler,
 * which Dispose detaches.
 */
using System;
using Ralvevik.BlindUtilities.DebugUtilities;
using System.Linq;
using Ralvevik.MVRP.Storage;
using Evdarel.Game.Session;
using Evdarel.Superpowers;
using UniRx;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using Evdarel.GameActions;
using Evdarel.Data;
using Evdarel.Globe;
using JetBrains.Annotations;
using Evdarel.Countries.DamageSystem;

namespace Evdarel.Countries
{
    [UsedImplicitly]
    public sealed class CountryController : ICountryController, ICountryInitialization, IDisposable, ICountryCheats
    {
        private readonly ISingletonStorage<IGameSession> _sessionStorage;
        private readonly IEntitiesStorage<ICountry> _countriesStorage;
        private readonly IEntitiesStorage<ISuperpower> _superpowersStorage;
        private readonly IDamagePointMesh _damagePointMesh;
        private readonly StaticData _staticData;
        private readonly IGlobeInfo _globeInfo;
        private readonly CountryFactory _countryFactory;
        private readonly GameActionFactory _gameActionFactory;

        /// <summary>
        /// When true, DealDamage and BlockPermanently return without touching any country;
        /// StunCountry and PrepareForNation still apply.
        /// </summary>
        public bool Immortal { get; set; }
        
        public CountryController
        (
            IEntitiesStorage<ICountry> countriesStorage,
            IEntitiesStorage<ISuperpower> superpowersStorage,
            ISingletonStorage<IGameSession> sessionStorage,
            IDamagePointMesh damagePointMesh,
            GameActionFactory gameActionFactory,
            IGlobeInfo globeInfo,
            StaticData staticData,
            CountryFactory countryFactory
        )
        {
            _countriesStorage = countriesStorage.AssertNotNull();
            _superpowersStorage = superpowersStorage.AssertNotNull();
            _sessionStorage = sessionStorage.AssertNotNull();
            _damagePointMesh = damagePointMesh.AssertNotNull();
            _gameActionFactory = gameActionFactory.AssertNotNull();
            _staticData = staticData.AssertNotNull();
            _globeInfo = globeInfo.AssertNotNull();
            _countryFactory = countryFactory.AssertNotNull();

            // Subscribing in the constructor means every country added to the storage afterwards
            // passes through OnCountryAdded; Dispose removes this handler.
            countriesStorage.Added += OnCountryAdded;
        }

        public void Initialize()
        {
            // When the session carries a game save, no countries are created here.
            if (_sessionStorage.Value.Description.GameSave != null)
                return;

            // Creates one country per tile, using the tile index as the id and passing that tile's
            // damage point count to the factory.
            for (int tileId = 0; tileId < _globeInfo.Tiles.Count; ++tileId)
            {
                var count = _damagePointMesh.GetCountryPointCount(tileId);
                _countryFactory.Create(tileId, _globeInfo.Tiles[tileId].Transform.position, count);
            }
        }
        
        /// <summary>
        /// Linear scan of the storage for a matching GraphId; returns null when no country has that
        /// id.
        /// </summary>
        public ICountry GetCountry(int id) => _countriesStorage.FirstOrDefault(c => c.GraphId == id);
            
        public void DealDamage(int id, float damage)
        {
            if(Immortal)
                return;
            
            var country = GetCountry(id);
            country.DealDamage(damage);

            // A country that reached Destroyed after the damage becomes DirtyBomb if it is
            // PermanentlyBlocked; otherwise it stays Destroyed.
            if (country.State == CountryState.Destroyed)
                country.State = country.PermanentlyBlocked ? CountryState.DirtyBomb : CountryState.Destroyed;
        }

        public ICountry PrepareForNation(int countryId, bool asCapital, int superpowerId)
        {
            var country = GetCountry(countryId);
            
            // The owning superpower's HitpointsMultiplier effect scales the country's health.
            var powerMultiplier = _superpowersStorage.FirstOrDefault(s => s.StaticData.SuperpowerId == superpowerId).Effects.Get<float>("HitpointsMultiplier");
            // Example: 40 damage points for a capital with CapitalHealthMultiplier 2 and a power
            // multiplier of 1.5 gives MaxHitPoints 40 * 2 * 1.5 = 120.
            country.MaxHitPoints = _damagePointMesh.GetCountryPointCount(countryId) * (asCapital ? _staticData.CapitalHealthMultiplier : 1f) * powerMultiplier;
            // A country destroyed before starts at only the DestroyedHealthPenalty fraction of its
            // maximum, e.g. 120 * 0.5 = 60; otherwise it starts at full health.
            country.HitPoints = country.MaxHitPoints * (country.WasDestroyed ? _staticData.DestroyedHealthPenalty : 1f);
            country.State = CountryState.Free;

            return country;
        }

        public void StunCountry(int countryId, float duration)
        {
            var country = GetCountry(countryId);
            // Destroyed or already stunned countries are left unchanged, so a stun never stacks or
            // restarts.
            if (country.IsDestroyed || country.State == CountryState.Cobalt)
                return;
            
           country.State = CountryState.Cobalt;
           // The stun action lasts for the given duration and is stored on the country so
           // SubscribeStunAction can end it.
           country.StunAction = _gameActionFactory.Create(-1, duration, GameActionType.Stun);
           SubscribeStunAction(country);
        }

        public void BlockPermanently(int countryId)
        {
            if(Immortal)
                return;
            
            var country = GetCountry(countryId);
            country.State = CountryState.DirtyBomb;
        }

        /// <summary>
        /// Two subscriptions share one ending, and whichever fires first clears StunAction and
        /// disposes the state watcher. The watcher is assigned to a local first so its own lambda
        /// can dispose it, and the ?. covers a call made before that assignment completes.
        /// </summary>
        private static void SubscribeStunAction(ICountry country)
        {
            IDisposable subscription = null;
            subscription =
                country.GetProperty<CountryState>(nameof(ICountry.State))
                    .Where(_ => country.IsDestroyed)
                    .Subscribe(_ =>
                    {
                        country.StunAction.Interrupt();
                        country.StunAction = null;
                        subscription?.Dispose();
                    });

            country.StunAction.WhenType(GameActionType.Stun)
                .SubscribeToStateCompleted(_ =>
                {
                    // On normal completion the country returns to the state recorded as LastState
                    // before the stun.
                    country.State = country.LastState;
                    country.StunAction = null;
                    subscription?.Dispose();
                });
        }

        private void OnCountryAdded(ICountry country)
        {
            // Only countries added while in Cobalt need their stun linked again.
            if (country.State != CountryState.Cobalt)
                return;

            SubscribeStunAction(country);
        }

        public void Dispose()
        {
            _countriesStorage.Added -= OnCountryAdded;
        }
    }
}
