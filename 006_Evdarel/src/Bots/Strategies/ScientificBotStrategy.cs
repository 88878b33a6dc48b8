/*
 * Orders the action types a bot should consider, with research weighted early. Construct comes
 * first when rockets per nation fall below 1.5, followed by Negotiate. An early Research is added
 * when fewer than half the nations research, and Construct again when CouldFirstStrikeEasily is
 * false. A fixed tail of Attack, Expand, Construct and Research closes the order.
 */
using Evdarel.Bots.Actions;
using Evdarel.Bots.Perception;
using Evdarel.Diplomacy;
using Evdarel.GameActions;
using Evdarel.Nations;
using Evdarel.Superpowers;
using Ralvevik.MVRP.Storage;
using JetBrains.Annotations;
using Zenject;

namespace Evdarel.Bots.Strategies
{
    [UsedImplicitly]
    public sealed class ScientificBotStrategy : BotStrategy
    {
        public ScientificBotStrategy(IEntitiesStorage<ISuperpower> powers, ISingletonStorage<IWorldDiplomacy> diplomacy, PossibleDeconstruction.Factory deconstructionFactory, CommonSense commonSense)
            : base(powers, diplomacy, deconstructionFactory, commonSense)
        {

        }

        protected override void GetPrioritiesImpl(IBot self)
        {
            if (HaveNoDefenders(RocketsCount / self.Superpower.Nations.Count))
            {
                Priorities.Add(GameActionType.Construct);
            }

            Priorities.Add(GameActionType.Negotiate);

            if (LessThanHalfNationsResearching(self))
            {
                Priorities.Add(GameActionType.Research);
            }

            if (!CouldFirstStrikeEasily())
            {
                Priorities.Add(GameActionType.Construct);
            }

            Priorities.Add(GameActionType.Attack);
            Priorities.Add(GameActionType.Expand);
            Priorities.Add(GameActionType.Construct);
            Priorities.Add(GameActionType.Research);
        }

        private bool LessThanHalfNationsResearching(IBot self)
        {
            // When the map has no Research entry this is false, so the early Research slot is
            // skipped. With an entry, 3 researching nations out of 8 give 0.375, which adds it.
            return CurrentActivitiesMap.TryGetValue(GameActionType.Research, out int researchingCount)
                && (float) researchingCount / self.Superpower.Nations.Count < 0.5f;
        }

        private static bool HaveNoDefenders(float ratio)
        {
            return ratio < 1.5f;
        }

        public override string ToString()
        {
            return "<b>ScientificBotStrategy</b>";
        }

        [UsedImplicitly]
        public sealed class Factory : PlaceholderFactory<ScientificBotStrategy>, IBotStrategyFactory
        {
            /// <summary>
            /// Hides the base Create so the result is returned as IBotStrategy, as the
            /// IBotStrategyFactory contract requires.
            /// </summary>
            public new IBotStrategy Create()
            {
                return base.Create();
            }
        }
    }
}
