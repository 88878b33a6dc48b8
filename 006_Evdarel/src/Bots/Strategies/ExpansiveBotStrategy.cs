/*
 * Priority tail for an expansion-minded bot. After Negotiate it adds Expand while another power
 * has more nations counting pending expansions, and adds Construct while rockets are scarce, then
 * appends a fixed sequence. The nested Factory passes the two entity storages it receives to
 * Zenject's placeholder creation.
 */
using System.Collections.Generic;
using Ralvevik.MVRP.Storage;
using Evdarel.Bots.Perception;
using Evdarel.Diplomacy;
using Evdarel.Expanding;
using Evdarel.GameActions;
using Evdarel.Nations;
using Evdarel.Superpowers;
using JetBrains.Annotations;
using Zenject;
using static Ralvevik.BlindUtilities.DebugUtilities.BlindAssertions;

namespace Evdarel.Bots.Strategies
{
    [UsedImplicitly]
    public sealed class ExpansiveBotStrategy : BotStrategy
    {
        private readonly IEntitiesStorage<ISuperpower> _powersStorage;
        private readonly IEntitiesStorage<IExpansion> _expansionsStorage;
        /// <summary>
        /// Scratch list refilled by each WhereNonAlloc query in NotTheBiggestPower; its count after
        /// a query is used as that power's number of expansions.
        /// </summary>
        private readonly List<IExpansion> _expansionsCache;

        public ExpansiveBotStrategy(IEntitiesStorage<ISuperpower> powersStorage,
            IEntitiesStorage<IExpansion> expansionsStorage,
            ISingletonStorage<IWorldDiplomacy> diplomacy,
            Actions.PossibleDeconstruction.Factory deconstructionFactory,
            CommonSense commonSense)
            : base(powersStorage,
                   diplomacy,
                   deconstructionFactory,
                   commonSense)
        {
            _powersStorage = AssertNotNull(powersStorage);
            _expansionsStorage = AssertNotNull(expansionsStorage);

            _expansionsCache = new List<IExpansion>();
        }

        protected override void GetPrioritiesImpl(IBot self)
        {
            Priorities.Add(GameActionType.Negotiate);

            if (NotTheBiggestPower(self)) Priorities.Add(GameActionType.Expand);

            // Construct is added when there are fewer than 3 rockets per nation or fewer than 10
            // rockets in total; 12 rockets over 3 nations gives 4 and passes both checks, so it is
            // skipped here.
            if (NotSaturatedWithRockets(RocketsCount / self.Superpower.Nations.Count) || !CouldFirstStrikeEasily())
                Priorities.Add(GameActionType.Construct);

            Priorities.Add(GameActionType.Attack);
            Priorities.Add(GameActionType.Research);
            Priorities.Add(GameActionType.Construct);
            Priorities.Add(GameActionType.Expand);
        }

        /// <summary>
        /// Compares our nations plus our expansion entries with the same sum for every stored
        /// power, this one included. Only a strictly larger total returns true: our 5 + 1 against
        /// another power's 6 gives false, and 7 gives true.
        /// </summary>
        private bool NotTheBiggestPower(IBot self)
        {
            _expansionsStorage.WhereNonAlloc(e => e.SuperpowerId == self.SuperpowerId, _expansionsCache);

            int nationsCount = self.Superpower.Nations.Count + _expansionsCache.Count;

            for (int i = 0; i < _powersStorage.Entities.Count; i++)
            {
                int id = _powersStorage.Entities[i].StaticData.SuperpowerId;

                _expansionsStorage.WhereNonAlloc(e => e.SuperpowerId == id, _expansionsCache);
                // The null-conditional lookup counts a power that is not found as having 0
                // nations.
                int enemyNationsCount = _powersStorage.FirstOrDefault(p => p.StaticData.SuperpowerId == id)?.Nations.Count ?? 0;
                int totalEnemyNations = enemyNationsCount + _expansionsCache.Count;

                if (totalEnemyNations > nationsCount)
                    return true;
            }

            return false;
        }

        private static bool NotSaturatedWithRockets(float ratio) { return ratio < 3; }

        public override string ToString() { return "<b>ExpansiveBotStrategy</b>"; }

        [UsedImplicitly]
        public sealed class Factory : PlaceholderFactory<
                                          IEntitiesStorage<ISuperpower>,
                                          IEntitiesStorage<IExpansion>,
                                          ExpansiveBotStrategy>, IBotStrategyFactory
        {
            private readonly IEntitiesStorage<ISuperpower> _powersStorage;
            private readonly IEntitiesStorage<IExpansion> _expansionsStorage;

            public Factory(IEntitiesStorage<ISuperpower> powersStorage, IEntitiesStorage<IExpansion> expansionsStorage)
            {
                _powersStorage = AssertNotNull(powersStorage);
                _expansionsStorage = AssertNotNull(expansionsStorage);
            }

            /// <summary>
            /// Hands the injected storages to the base placeholder create as its runtime arguments.
            /// </summary>
            public IBotStrategy Create() { return base.Create(_powersStorage, _expansionsStorage); }
        }
    }
}
