/*
 * Drives the burning of nations. SetNationsOnFire starts a fire for each listed nation that exists
 * and still has silos, and gives it an initial burn action. Every frame, OnUpdate takes fires
 * whose burning action is null and applies one round of damage plus forced silo destruction. Each
 * such fire then either starts another burn phase or is disposed. Both burn durations and the
 * number of rounds needed to drain a country's hit points are read once from the data repository.
 * _nationsBurning keeps at most one fire per nation. The controller joins the loop manager on
 * construction and leaves it in Dispose.
 */
using System;
using System.Collections.Generic;
using Ralvevik.DataManagement;
using Ralvevik.BlindTime.Update.Managers;
using Ralvevik.BlindTime.Update.Listeners;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.MVRP.Storage;
using Evdarel.GameActions;
using Evdarel.Nations;
using JetBrains.Annotations;

namespace Evdarel.Superweapons.NationFire
{
    [UsedImplicitly]
    public sealed class NationsFireController : IUpdateable, INationsFireController, IDisposable
    {
        private readonly IEntitiesStorage<INation>    _nationsStorage;
        private readonly IEntitiesStorage<INationFire> _fireStorage;
        private readonly NationFireFactory            _fireFactory;

        private readonly float _initialBurningDuration;
        private readonly float _consequentBurningDuration;
        /// <summary>
        /// Divisor for per-round damage; with MaxHitPoints 100 and a value of 4, each round deals
        /// 100 / 4 = 25.
        /// </summary>
        private readonly int   _explosionsToDestroyNation;

        /// <summary>
        /// Graph ids of nations with a live fire, used to refuse a second fire for the same nation.
        /// </summary>
        private readonly HashSet<int>     _nationsBurning;
        private readonly GameActionFactory _gameActionFactory;
        private readonly ILoopManager      _updateManager;

        public NationsFireController(
            IDataRepositoryReader repositoryReader, 
            IEntitiesStorage<INation> nationsStorage, 
            IEntitiesStorage<INationFire> fireStorage,
            GameActionFactory gameActionFactory,
            ILoopManager updateManager,
            NationFireFactory fireFactory)
        {
            repositoryReader.AssertNotNull();
            _updateManager = updateManager.AssertNotNull();
            _nationsStorage = nationsStorage.AssertNotNull();
            _fireStorage = fireStorage.AssertNotNull();
            _fireFactory = fireFactory.AssertNotNull();
            _gameActionFactory = gameActionFactory.AssertNotNull();

             _initialBurningDuration = repositoryReader
                .Read(" DamascusBurner", "InitialBurningDuration")
                .GetFloat();
             _consequentBurningDuration = repositoryReader
                .Read(" DamascusBurner", "ConsequentBurningDuration")
                .GetFloat();
            _explosionsToDestroyNation = repositoryReader
                .Read(" DamascusBurner", "ExplosionsToDestroyNation")
                .GetInt();
            _nationsBurning = new HashSet<int>();

            _updateManager.SubscribeTimeDependant(this);
        }

        public void SetNationsOnFire(IEnumerable<int> graphIds)
        {
            foreach (int graphId in graphIds)
            {
                var nation = _nationsStorage.FirstOrDefault(n => n.GraphId == graphId);
                // Ids with no matching nation, and nations without silos, are skipped.
                if (nation == null || nation.Silos.Count == 0) continue;
                // HashSet.Add returns false when the nation is already burning, so repeated calls
                // do not stack fires.
                if (!_nationsBurning.Add(nation.GraphId)) continue;
                INationFire fire = _fireFactory.Create(nation);
                // The first phase uses the initial duration, and later phases use the consequent
                // one.
                fire.BurningAction = _gameActionFactory.Create(-1, _initialBurningDuration, 
                                                                GameActionType.Attack, false);
            }
        }

        public int UpdatePriority => 0;

        public void OnUpdate(float deltaTime)
        {
            for (int i = 0; i < _fireStorage.Entities.Count; i++)
            {
                INationFire fire = _fireStorage.Entities[i];
                INation nation = fire.Nation;
                // A non-null action means the current phase is still running.
                if (fire.BurningAction != null) continue;
                nation.Country.DealDamage(nation.Country.MaxHitPoints / _explosionsToDestroyNation);
                // Silos are force-destroyed after the damage, and the count left afterwards
                // decides whether the fire continues.
                nation.Silos.ForceDestroy();
                // The nation keeps burning, one consequent-duration phase at a time, while any
                // silos remain.
                if (nation.Silos.Count != 0)
                {
                    fire.BurningAction = _gameActionFactory.Create(-1, _consequentBurningDuration,
                                                                    GameActionType.Attack, false);
                }
                else
                {
                    // Dropping the id lets the same nation be set on fire again later.
                    _nationsBurning.Remove(fire.Nation.GraphId);
                    fire.Dispose();
                }
            }
        }

        public void Dispose() { _updateManager.UnsubscribeTimeDependant(this); }
    }
}
