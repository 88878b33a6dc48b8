/*
 * Silo counts move in two steps. Starting an action adds to the count being built or dismantled at
 * once, and the action's completion or cancellation later moves that amount on. Every construction
 * record in storage, new or loaded, gets a completion and a cancellation subscription. These are
 * kept per record and dropped when the record leaves storage. Start pairs a game action with a
 * construction record that holds the weapon, nation and amount.
 */
using System;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.MVRP.Storage;
using Evdarel.Data;
using Evdarel.Game;
using Evdarel.GameActions;
using Evdarel.Nations;
using Evdarel.Rockets;
using Evdarel.Rockets.Data;
using Evdarel.Session;
using Evdarel.Superpowers;
using Evdarel.Utilities.Logging;
using JetBrains.Annotations;
using UniRx;
using UnityEngine;

namespace Evdarel.Constructions
{
    /// <summary>
    /// Builds rockets into a nation's silos over the rocket's Build Time at the power's level (cruise
    /// missiles in batches of CruiseBuildIncrement, as far as capacity allows) and dismantles a ready
    /// rocket over the Deconstruction Time. The silo holds them as being built or taken apart until the
    /// action ends: completed, they become ready or are gone; cancelled, the silo is as it was.
    /// Building ends the chance of peace; the local player dismantling while peace is possible
    /// starts the demilitarization, in which the bots dismantle down to the player's arsenal.
    /// </summary>
    [UsedImplicitly]
    public sealed class ConstructionController : IConstructionController, IDisposable
    {
        private readonly ConstructionActionFactory _constructionFactory;
        private readonly IEntitiesStorage<IConstructionAction> _constructions;
        private readonly GameActionFactory _actionFactory;
        private readonly IRocketsRepository _rockets;
        private readonly ISingletonStorage<IStateOfWar> _stateOfWar;
        private readonly ISingletonStorage<ISession> _session;
        private readonly float _deconstructionTime;
        /// <summary>
        /// Holds each construction's two ending subscriptions. A record's entry is dropped in
        /// OnRemoved, and all are disposed in Dispose.
        /// </summary>
        private readonly DictionaryDisposable<IConstructionAction, IDisposable> _endings = new DictionaryDisposable<IConstructionAction, IDisposable>();

        public ConstructionController(ConstructionActionFactory constructionFactory, IEntitiesStorage<IConstructionAction> constructions,
            GameActionFactory actionFactory, IRocketsRepository rockets, StaticData staticData,
            ISingletonStorage<IStateOfWar> stateOfWar, ISingletonStorage<ISession> session)
        {
            _constructionFactory = constructionFactory.AssertNotNull();
            _constructions = constructions.AssertNotNull();
            _actionFactory = actionFactory.AssertNotNull();
            _rockets = rockets.AssertNotNull();
            _deconstructionTime = staticData.AssertNotNull().DeconstructionTime;
            _stateOfWar = stateOfWar.AssertNotNull();
            _session = session.AssertNotNull();

            // Constructions loaded from a save arrive through Added too, so they also end.
            for (var i = 0; i < _constructions.Entities.Count; i++)
            {
                // Records already in storage are subscribed before Added is hooked, so none is
                // missed.
                OnAdded(_constructions.Entities[i]);
            }

            // Hooked after the loop, so records present at construction are not subscribed twice.
            _constructions.Added += OnAdded;
            _constructions.Removed += OnRemoved;
        }

        public IGameAction StartConstruction(ISuperpower power, INation nation, WeaponType constructedWeapon)
        {
            // BuildTime is indexed by the power's level for this weapon.
            var time = _rockets.GetByType(constructedWeapon).BuildTime[power.GetRocketLevelIndex(constructedWeapon)];
            // The amount is the power's increment clamped between 1 and the free silo space, with
            // at least 1 always allowed. For example, capacity 10 with 8 used gives a maximum of
            // 2, so an increment of 5 builds 2. A full silo still builds 1.
            var amount = Mathf.Clamp(power.GetRocketCountIncrement(constructedWeapon), 1, Math.Max(1, nation.SiloCapacity - nation.Silos.Count));
            // The rockets count as under construction right away; End later moves them to ready or
            // takes them back.
            nation.Silos.GetRockets(constructedWeapon).ModifyConstructionCount(amount);
            _stateOfWar.Value.IsPeacePossible = false;
            return Start(power.StaticData.SuperpowerId, nation, constructedWeapon, amount, time, GameActionType.Construct);
        }

        public IGameAction StartDeconstruction(INation nation)
        {
            var weapon = nation.Silos.First;
            // Silos.First picks the weapon, and one ready rocket of it moves to the dismantling
            // count.
            var silo = nation.Silos.GetRockets(weapon);
            silo.ModifyReadyCount(-1);
            silo.ModifyDeconstructionCount(1);
            var war = _stateOfWar.Value;
            if (war.IsPeacePossible && nation.Owner == _session.Value.GameSessionDescription.SelectedSuperpower)
            {
                war.IsDemilitarization = true;
            }

            // The nation's owner runs the action, always for one rocket.
            return Start(nation.Owner, nation, weapon, 1, _deconstructionTime, GameActionType.Deconstruct);
        }

        public void Dispose()
        {
            _constructions.Added -= OnAdded;
            _constructions.Removed -= OnRemoved;
            _endings.Dispose();
        }

        private IGameAction Start(int owner, INation nation, WeaponType weapon, int amount, float time, GameActionType type)
        {
            // The game action is created first because the construction record stores it. OnAdded
            // needs both Action and Nation set before it subscribes.
            var action = _actionFactory.Create(owner, time, type);
            _constructionFactory.Create(weapon, nation, amount, action);
            return action;
        }

        private void OnAdded(IConstructionAction construction)
        {
            // A record with no action or nation gets no ending, so its silo counts are never moved
            // on.
            if (construction.Action == null || construction.Nation == null)
            {
                return;
            }

            // Completion calls End with true and cancellation calls End with false.
            _endings[construction] = new CompositeDisposable
            {
                construction.Action.SubscribeToStateCompleted(_ => End(construction, true)),
                construction.Action.SubscribeToState(GameActionState.Cancelled, _ => End(construction, false))
            };
        }

        private void OnRemoved(IConstructionAction construction) => _endings.Remove(construction);

        /// <summary>
        /// Build of 3, completed: 3 leave the building count and 3 become ready; cancelled: 3 leave
        /// and none become ready. Dismantle of 1, completed: it leaves the dismantling count and is
        /// gone; cancelled: it returns as ready.
        /// </summary>
        private static void End(IConstructionAction construction, bool completed)
        {
            var silo = construction.Nation.Silos.GetRockets(construction.Weapon);
            if (completed)
            {
                // Logged only on completion; the verb follows the action type.
                BlindLog.Info($"{construction.Nation} {(construction.Action.Type == GameActionType.Construct ? "built" : "dismantled")} {construction.Amount} {construction.Weapon}");
            }

            if (construction.Action.Type == GameActionType.Construct)
            {
                silo.ModifyConstructionCount(-construction.Amount);
                silo.ModifyReadyCount(completed ? construction.Amount : 0);
            }
            else
            {
                silo.ModifyDeconstructionCount(-construction.Amount);
                silo.ModifyReadyCount(completed ? 0 : construction.Amount);
            }
        }
    }
}
