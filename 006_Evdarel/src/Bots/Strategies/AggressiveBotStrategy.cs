/*
 * Adds an attack-or-amass tail to the priority list that BotStrategy builds. Each call checks how
 * full the silos are to decide on an early Expand entry. It then updates a persistent amass/attack
 * mode from the number of ready rockets per nation, and lists the current mode's action ahead of
 * the other one.
 */
using Ralvevik.MVRP.Storage;
using Evdarel.Bots.Actions;
using Evdarel.Bots.Perception;
using Evdarel.Diplomacy;
using Evdarel.GameActions;
using Evdarel.Superpowers;
using JetBrains.Annotations;
using Zenject;

namespace Evdarel.Bots.Strategies
{
    [UsedImplicitly]
    public sealed class AggressiveBotStrategy : BotStrategy
    {
        /// <summary>
        /// Mode kept between calls with a dead band. Amassing starts below 1 ready rocket per
        /// nation, and attacking resumes only above 2, so a ratio of 1.5 leaves the previous mode
        /// unchanged.
        /// </summary>
        private bool _amass;

        public AggressiveBotStrategy(IEntitiesStorage<ISuperpower> powers,
            ISingletonStorage<IWorldDiplomacy> diplomacy,
            Actions.PossibleDeconstruction.Factory deconstructionFactory,
            CommonSense commonSense)
            : base(powers,
                   diplomacy,
                   deconstructionFactory,
                   commonSense) { }

        protected override void GetPrioritiesImpl(IBot self)
        {
            float nationsRatio = ReadyRocketsCount / self.Superpower.Nations.Count;
            // Rockets divided by silo capacity: 6 rockets in 8 slots gives 0.75, which is enough
            // to add an early Expand.
            if (ShouldExpand(RocketsCount / SiloSlots))
                Priorities.Add(GameActionType.Expand);

            if (ShouldStartAmassing(nationsRatio))
                _amass = true;
            else if (ShouldStartAttacking(nationsRatio)) _amass = false;

            // These entries come after the Defend and common-sense entries that the base class has
            // already added in GetPriorities.
            Priorities.Add(_amass ? GameActionType.Amass : GameActionType.Attack);
            Priorities.Add(_amass ? GameActionType.Attack : GameActionType.Amass);
            Priorities.Add(GameActionType.Expand);
            Priorities.Add(GameActionType.Research);
            Priorities.Add(GameActionType.Negotiate);
        }

        private bool ShouldExpand(float ratio) { return ratio >= 0.75f; }

        private bool ShouldStartAttacking(float ratio) { return _amass && ratio > 2; }

        private bool ShouldStartAmassing(float ratio) { return !_amass && ratio < 1; }

        public override string ToString() { return "<b>AggressiveBotStrategy</b>"; }

        [UsedImplicitly]
        public sealed class Factory : PlaceholderFactory<AggressiveBotStrategy>, IBotStrategyFactory
        {
            public new IBotStrategy Create() { return base.Create(); }
        }
    }
}
