/*
 * Base decision logic for bots. GetPriorities rebuilds one shared priority list on each call: it
 * totals silos and nation activities into protected fields, puts Defend first, stops early for a
 * critically small power, and otherwise adds common-sense rules before the subclass's
 * GetPrioritiesImpl. GetOpportunity walks the personality's emotions in order. Each emotion
 * narrows the candidate attacks to nations of qualifying enemies, using a reused buffer, and
 * PickBestAttack scores what remains. The other Pick methods choose the highest-Overall action.
 */
using System;
using System.Collections.Generic;
using Ralvevik.BlindUtilities.DataUtilities;
using Ralvevik.MVRP.Storage;
using Evdarel.Bots.Actions;
using Evdarel.Bots.Grudges;
using Evdarel.Bots.Perception;
using Evdarel.Bots.Personalities;
using Evdarel.Diplomacy;
using Evdarel.GameActions;
using Evdarel.Nations;
using Evdarel.Rockets;
using Evdarel.Superpowers;
using UnityEngine;
using static Ralvevik.BlindUtilities.DebugUtilities.BlindAssertions;
using static Evdarel.Superpowers.SuperpowerExtensions;

namespace Evdarel.Bots.Strategies
{
    public abstract class BotStrategy : IBotStrategy
    {
        private readonly CommonSense _commonSense;
        private readonly ISingletonStorage<IWorldDiplomacy> _diplomacy;
        private readonly IEntitiesStorage<ISuperpower> _powers;

        /// <summary>
        /// Reusable buffer refilled by SortOutOpportunities on every emotion check, so its contents
        /// only reflect the latest filtering.
        /// </summary>
        private readonly List<IAggressiveActionValuePerception> _opportunities;
        private readonly Actions.PossibleDeconstruction.Factory _deconstructionFactory;
        /// <summary>
        /// Superpower ids recently attacked by treaty partners; rebuilt at the start of each
        /// PickBestAttack scoring pass.
        /// </summary>
        private readonly HashSet<int> _recentTargets;

        /// <summary>
        /// Totals over own nations, reset and recomputed by SummariseCurrentActivities at the start
        /// of every GetPriorities call; subclasses read them in GetPrioritiesImpl.
        /// </summary>
        protected float RocketsCount;
        protected float ReadyRocketsCount;
        protected float SiloSlots;

        protected abstract void GetPrioritiesImpl(IBot self);
        /// <summary>
        /// Number of own nations per current activity type, with idle nations counted under
        /// GameActionType.None.
        /// </summary>
        protected Dictionary<GameActionType, int> CurrentActivitiesMap { get; }
        protected PrioritiesList<GameActionType> Priorities { get; }

        protected BotStrategy(IEntitiesStorage<ISuperpower> powers,
            ISingletonStorage<IWorldDiplomacy> diplomacy,
            Actions.PossibleDeconstruction.Factory deconstructionFactory,
            CommonSense commonSense)
        {
            _powers = AssertNotNull(powers);
            _diplomacy = AssertNotNull(diplomacy);
            _deconstructionFactory = AssertNotNull(deconstructionFactory);
            _commonSense = AssertNotNull(commonSense);

            _opportunities = new List<IAggressiveActionValuePerception>();
            CurrentActivitiesMap = new Dictionary<GameActionType, int>();
            Priorities = new PrioritiesList<GameActionType>();
            _recentTargets = new HashSet<int>();
        }

        /// <summary>
        /// Tries emotions in the personality's priority order and returns the first non-null pick,
        /// or null when no emotion finds a target. An emotion other than Jealousy or Ruthlessness
        /// throws.
        /// </summary>
        public IAggressiveActionValuePerception GetOpportunity(IBot self, List<IAggressiveActionValuePerception> actions,
            float earlyGameProgress, float gameProgress)
        {
            void LogOpportunity(BotEmotion emotion, IAggressiveActionValuePerception result) { }

            IReadOnlyList<BotEmotion> emotions = self.Personality.EmotionPriorities;
            for (int i = 0; i < emotions.Count; i++)
            {
                BotEmotion emotion = emotions[i];
                IAggressiveActionValuePerception result;
                switch (emotion)
                {
                    case BotEmotion.Jealousy:
                        result = PickJealousyAttack(self, actions, gameProgress);
                        if (result != null)
                        {
                            LogOpportunity(emotion, result);
                            return result;
                        }

                        break;
                    case BotEmotion.Ruthlessness:
                        result = PickRuthlessAttack(self, actions, earlyGameProgress, gameProgress);
                        if (result != null)
                        {
                            LogOpportunity(emotion, result);
                            return result;
                        }

                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }

            return null;
        }

        /// <summary>
        /// An enemy qualifies when its Overall times Jealousy exceeds our own Overall and at least
        /// one perceived nation it owns has attacks en route. For example, with Overall 40 and
        /// Jealousy 1.5 the scaled value is 60, which beats our 50 but not our 60, since equal
        /// values are skipped. Every nation of a qualifying enemy becomes a target.
        /// </summary>
        private IAggressiveActionValuePerception PickJealousyAttack(IBot self, List<IAggressiveActionValuePerception> actions,
            float gameProgress)
        {
            var opportunityNations = new List<int>();
            for (int i = 0; i < self.EnemiesPerception.Count; i++)
            {
                SuperpowerStrengthPerception enemyPerception = self.EnemiesPerception[i];
                if (enemyPerception.SuperpowerId == self.SuperpowerId) continue;
                if (enemyPerception.Overall * self.Personality.Jealousy <= self.OwnSituation.Overall) continue;

                bool incomingAttacks = false;

                foreach (INationValuePerception nation in self.NationsPerception.Values)
                {
                    if (nation.Owner != enemyPerception.SuperpowerId || nation.AttacksEnRoute <= 0) continue;
                    incomingAttacks = true;
                    break;
                }

                if (!incomingAttacks) continue;

                ISuperpower aggressor = _powers.FirstOrDefault(p => p.StaticData.SuperpowerId == enemyPerception.SuperpowerId);
                for (int j = 0; j < aggressor.Nations.Count; j++)
                    opportunityNations.Add(aggressor.Nations[j].GraphId);
            }

            SortOutOpportunities(actions, opportunityNations);

            if (_opportunities.Count <= 0) return null;

            return PickBestAttack(self, _opportunities, gameProgress);
        }

        /// <summary>
        /// An enemy qualifies when its Defense is below our Offense times Ruthlessness: Defense 30
        /// against Offense 40 × 0.5 = 20 is skipped. During the early game (earlyGameProgress below
        /// 1), enemies with a single nation are spared.
        /// </summary>
        private IAggressiveActionValuePerception PickRuthlessAttack(IBot self, List<IAggressiveActionValuePerception> actions,
            float earlyGameProgress, float gameProgress)
        {
            var opportunityNations = new List<int>();
            for (int i = 0; i < self.EnemiesPerception.Count; i++)
            {
                SuperpowerStrengthPerception enemyPerception = self.EnemiesPerception[i];
                if (enemyPerception.SuperpowerId == self.SuperpowerId) continue;
                if (enemyPerception.Defense >= self.OwnSituation.Offense * self.Personality.Ruthlessness) continue;

                if (earlyGameProgress < 1 && Mathf.Approximately(enemyPerception.NationsCount, 1)) continue;

                ISuperpower defender = _powers.FirstOrDefault(p => p.StaticData.SuperpowerId == enemyPerception.SuperpowerId);

                for (int j = 0; j < defender.Nations.Count; j++)
                {
                    INation nation = defender.Nations[j];

                    // A nation is left out only when it is idle and has ready cruise rockets; busy
                    // nations, and idle ones with no ready cruise rockets, stay as targets.
                    if (nation.Activity == null && nation.Silos.GetRockets(WeaponType.Cruise).ReadyCount != 0) continue;

                    opportunityNations.Add(nation.GraphId);
                }
            }

            SortOutOpportunities(actions, opportunityNations);

            if (_opportunities.Count <= 0) return null;

            return PickBestAttack(self, _opportunities, gameProgress);
        }

        /// <summary>
        /// Keeps, in their original order, the actions whose target graph id appears in the list;
        /// repeated ids in the list add nothing extra.
        /// </summary>
        private void SortOutOpportunities(List<IAggressiveActionValuePerception> actions, List<int> opportunityNations)
        {
            _opportunities.Clear();
            for (int i = 0; i < actions.Count; i++)
            {
                IAggressiveActionValuePerception perception = actions[i];
                if (opportunityNations.Contains(perception.TargetGraphId))
                    _opportunities.Add(perception);
            }
        }

        /// <summary>
        /// Returns the same Priorities instance every time, so a caller's reference changes on the
        /// next call; entries such as Expand may be added more than once.
        /// </summary>
        public IReadOnlyList<GameActionType> GetPriorities(IBot self)
        {
            Priorities.Clear();

            SummariseCurrentActivities(self);

            Priorities.Add(GameActionType.Defend);

            // A critically small power gets only Defend and Expand, and the subclass is not
            // consulted.
            if (CriticallySmallPower(self))
            {
                Priorities.Add(GameActionType.Expand);
                return Priorities;
            }

            AddCommonSensePriorities(self, Priorities);

            GetPrioritiesImpl(self);

            return Priorities;
        }

        private void AddCommonSensePriorities(IBot self, ICollection<GameActionType> priorities)
        {
            if (CriticallyLowIdleNations()) priorities.Add(GameActionType.Expand);

            float nationsCount = self.Superpower.Nations.Count;

            // Rockets per nation, for example 4 rockets over 2 nations gives 2, compared against
            // the configured minimum.
            if (RocketsCount / nationsCount < _commonSense.MinRocketsRatio)
                priorities.Add(GameActionType.Construct);

            if (NoResearchInProgress()) priorities.Add(GameActionType.Research);

            if (nationsCount < _commonSense.HealthyAmountOfNations) priorities.Add(GameActionType.Expand);

            // With no research running, TryGetValue leaves 0, so this ratio is 0 and Research can
            // be added a second time after NoResearchInProgress.
            CurrentActivitiesMap.TryGetValue(GameActionType.Research, out int totalResearchActions);
            if (totalResearchActions / nationsCount < _commonSense.MinResearchRatio)
                priorities.Add(GameActionType.Research);
        }

        /// <summary>
        /// Scores each action as Overall times a fair-play factor plus the target's share of
        /// grudges times Vindictiveness, then multiplies by PactAttackIncentive if a treaty partner
        /// recently hit that target. The highest score wins, and ties keep the earlier action. The
        /// jealousy and ruthlessness paths pass gameProgress as the timestamp here.
        /// </summary>
        public IAggressiveActionValuePerception PickBestAttack(IBot self, List<IAggressiveActionValuePerception> actions,
            float currentTimestamp)
        {
            if (actions.Count == 0) return null;
            float totalGrudgeStrength = 0;

            float vendetta = self.Personality.Vindictiveness;
            float treachery = self.Personality.Treachery;
            // Fair-play base: Vindictiveness 0.3 and Treachery 0.2 give 0.5, and any sum of 1 or
            // more clamps to 0.
            float reason = Mathf.Max(1 - (vendetta + treachery), 0);

            // Each opponent's fraction of all grudge damage: grudges of 30 and 10 give 0.75 and
            // 0.25. If the total is zero, every share is 0, and a repeated opponent id keeps its
            // last value.
            var powerGrudges = new Dictionary<int, float>();
            IList<IGrudge> grudges = self.Superpower.Grudges;
            for (int i = 0; i < grudges.Count; i++)
                totalGrudgeStrength += grudges[i].DamageLaunched + grudges[i].DamageDealt;

            for (int i = 0; i < grudges.Count; i++)
            {
                powerGrudges[grudges[i].OpponentId] = totalGrudgeStrength > 0
                    ? (grudges[i].DamageLaunched + grudges[i].DamageDealt) / totalGrudgeStrength
                    : 0;
            }

            ITreaty treaty = _diplomacy.Value.GetPowersTreaty(self.Superpower);

            float ScoreAttack(IAggressiveActionValuePerception scored)
            {
                float fairPlayScore = reason;

                // A target inside our own treaty has fair play scaled by (1 - treachery), so 0.5
                // becomes 0.4 at treachery 0.2.
                if (treaty != null)
                    for (int i = 0; i < treaty.ParticipatingPowers.Count; i++)
                    {
                        if (treaty.ParticipatingPowers[i].StaticData.SuperpowerId != scored.TargetSuperpowerId)
                            continue;
                        fairPlayScore *= 1 - treachery;
                        break;
                    }

                float exceptionalCase = _recentTargets.Contains(scored.TargetSuperpowerId) ? _commonSense.PactAttackIncentive : 1;

                // Worked example: Overall 10 × 0.4 + share 0.75 × 0.3 gives 4.225 before the pact
                // multiplier.
                return (scored.Overall * fairPlayScore + powerGrudges[scored.TargetSuperpowerId] * vendetta) * exceptionalCase;
            }

            // Collects the targets of partners' last attacks made less than PactAttackTimeout
            // before currentTimestamp, skipping our own power and target ids below zero.
            void RefreshPactTargets(ITreaty pact)
            {
                _recentTargets.Clear();

                if (pact == null) return;
                for (int i = 0; i < pact.ParticipatingPowers.Count; i++)
                {
                    if (pact.ParticipatingPowers[i].StaticData.SuperpowerId == self.SuperpowerId) continue;

                    SuperpowerAttack attack = pact.ParticipatingPowers[i].LastAttack;

                    if (attack.TargetSuperpower < 0) continue;
                    if (currentTimestamp - attack.Timestamp >= _commonSense.PactAttackTimeout) continue;
                    _recentTargets.Add(attack.TargetSuperpower);
                }
            }

            // Must run before any ScoreAttack call, because scoring reads _recentTargets.
            RefreshPactTargets(treaty);

            IAggressiveActionValuePerception bestAttack = actions[0];
            float bestAttackScore = ScoreAttack(bestAttack);

            for (int i = 1; i < actions.Count; i++)
            {
                float score = ScoreAttack(actions[i]);
                if (bestAttackScore >= score) continue;
                bestAttackScore = score;
                bestAttack = actions[i];
            }

            return bestAttack;
        }

        /// <summary>
        /// Acts only when the total rocket count exceeds rocketCountToLevel: 12 against 10
        /// proceeds, and 10 returns null. It then deconstructs at the first idle nation with ready
        /// silos.
        /// </summary>
        public IActionValuePerception PickDeconstruction(IBot self, int rocketCountToLevel)
        {
            if (self.Superpower.GetTotalRocketCount() <= rocketCountToLevel) return null;

            for (int i = 0, count = self.Superpower.Nations.Count; i < count; i++)
            {
                INation nation = self.Superpower.Nations[i];
                if (nation.Activity == null && nation.Silos.Ready > 0) return _deconstructionFactory.Create(nation);
            }

            return null;
        }

        private void SummariseCurrentActivities(IBot self)
        {
            CurrentActivitiesMap.Clear();

            RocketsCount = 0;
            ReadyRocketsCount = 0;
            SiloSlots = 0;
            for (int i = 0; i < self.Superpower.Nations.Count; i++)
            {
                INation nation = self.Superpower.Nations[i];
                RocketsCount += nation.Silos.Count;
                ReadyRocketsCount += nation.Silos.Ready;
                SiloSlots += nation.SiloCapacity;

                if (nation.Activity == null)
                    DictionaryExtensions.AddToValue(CurrentActivitiesMap, GameActionType.None, 1);
                else
                    DictionaryExtensions.AddToValue(CurrentActivitiesMap, nation.Activity.Type, 1);
            }
        }

        private bool CriticallyLowIdleNations()
        {
            return !CurrentActivitiesMap.TryGetValue(GameActionType.None, out int idle) ||
                   idle <= _commonSense.CriticalAmountOfNations;
        }

        private bool CriticallySmallPower(IBotMemory self) { return self.OwnSituation.NationsCount <= _commonSense.CriticalAmountOfNations; }

        protected bool NoResearchInProgress() { return !CurrentActivitiesMap.ContainsKey(GameActionType.Research); }

        /// <summary>
        /// Uses the total from the last SummariseCurrentActivities; 10 rockets or more counts as
        /// enough.
        /// </summary>
        protected bool CouldFirstStrikeEasily() { return RocketsCount >= 10; }

        /// <summary>
        /// Reorders the caller's list in place by descending Overall and returns the first element,
        /// so it needs at least one action.
        /// </summary>
        public IActionValuePerception PickDefense(IBot self, List<IActionValuePerception> actions)
        {
            actions.Sort((l, r) => r.Overall.CompareTo(l.Overall));
            return actions[0];
        }

        /// <summary>
        /// Same descending-Overall pick as PickDefense.
        /// </summary>
        public IActionValuePerception PickConstruction(IBot self, List<IActionValuePerception> actions)
        {
            actions.Sort((l, r) => r.Overall.CompareTo(l.Overall));
            return actions[0];
        }

        public IActionValuePerception PickExpansion(IBot self, List<IActionValuePerception> actions)
        {
            actions.Sort((l, r) => r.Overall.CompareTo(l.Overall));
            return actions[0];
        }

        public IActionValuePerception PickResearch(IBot self, List<IActionValuePerception> actions)
        {
            actions.Sort((l, r) => r.Overall.CompareTo(l.Overall));
            return actions[0];
        }
    }
}
