/*
 * Decides where to place an iron dome. When the impact map holds at least MIN_OFFENDERS_THRESHOLD
 * offenders, it counts, for each nation the bot owns, the damage distribution entries that name it
 * across all offenders. It picks the nation with the most entries, breaking ties by higher overall
 * perception. If that count also reaches the threshold, it adds one defensive placement at that
 * nation's country position worth BASE_DEFENSE_VALUE per impact. Both dictionaries are instance
 * state cleared at each evaluation.
 */
using System.Collections.Generic;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.MVRP.Command;
using Ralvevik.MVRP.Storage;
using Evdarel.Bots.Actions;
using Evdarel.Bots.Perception;
using Evdarel.Nations;
using Evdarel.Rockets;
using Evdarel.Rockets.Offenders;
using Evdarel.GameActions;
using JetBrains.Annotations;
using UnityEngine;

namespace Evdarel.Bots.Superweapons.Strategies
{
    [UsedImplicitly]
    public sealed class IronDomeSuperweaponUseStrategy : IDefensiveSuperweaponUseStrategy
    {
        public WeaponType Weapon => WeaponType.IronDome;

        private const int MIN_OFFENDERS_THRESHOLD = 4;
        private const float BASE_DEFENSE_VALUE = 1.7f;

        private readonly IEntitiesStorage<INation> _nationsStorage;

        private readonly Dictionary<INation, int> _impactLookup;
        private readonly Dictionary<int, INation> _nationsLookup;

        public IronDomeSuperweaponUseStrategy(IEntitiesStorage<INation> nationsStorage)
        {
            _nationsStorage = nationsStorage.AssertNotNull();

            _impactLookup = new Dictionary<INation, int>();
            _nationsLookup = new Dictionary<int, INation>();
        }

        public void Evaluate(IBot bot, IReadOnlyDictionary<IOffender, GeneralValuePerception> impactMap, ICommand<Vector3> command,
            IList<IActionValuePerception> actions)
        {
            // The same threshold is applied first to the number of offenders and later to the
            // winning nation's impact count.
            if (impactMap.Count < MIN_OFFENDERS_THRESHOLD)
            {
                return;
            }

            _impactLookup.Clear();
            _nationsLookup.Clear();

            foreach (IOffender offender in impactMap.Keys)
            {
                foreach ((int graphId, int damage) in offender.DamageDistribution)
                {
                    // Only graph ids of nations the bot owns resolve; the rest return null and are
                    // skipped, so hits on other nations never count. The damage amount is ignored.
                    INation nation = GetNation(bot.SuperpowerId, graphId);

                    if (nation == null)
                    {
                        continue;
                    }

                    // TryGetValue leaves num at 0 on a first hit, so the count starts at 1.
                    _impactLookup.TryGetValue(nation, out int num);
                    _impactLookup[nation] = num + 1;
                }
            }

            var numOfImpacts = 0;
            INation maxImpactNation = null;

            // The first entry is always taken because maxImpactNation is null; later entries
            // replace it with a higher count, or an equal count and a higher overall value, e.g.
            // A=5 and B=5 with B valued higher picks B.
            foreach ((INation nation, int impactNum) in _impactLookup)
            {
                bool isSignificantlyBetter = impactNum > numOfImpacts;

                // On the first entry impactNum is at least 1 while numOfImpacts is 0, so the &&
                // short-circuits before the still-null maxImpactNation is read.
                bool isSameButMoreValuable = impactNum == numOfImpacts
                                             && bot.NationsPerception[nation.GraphId].Overall >
                                                bot.NationsPerception[maxImpactNation.GraphId].Overall;

                if (maxImpactNation == null || isSignificantlyBetter || isSameButMoreValuable)
                {
                    numOfImpacts = impactNum;
                    maxImpactNation = nation;
                }
            }

            // Also covers an empty lookup, where maxImpactNation stays null and the count stays 0.
            if (numOfImpacts < MIN_OFFENDERS_THRESHOLD)
            {
                return;
            }

            // E.g. 5 impacts give a defense value of 1.7 × 5 = 8.5; offense and production are
            // zero.
            actions.Add(new PossibleIronDomePlacement(BASE_DEFENSE_VALUE * numOfImpacts, 0, 0, maxImpactNation, GameActionType.Defend,
                command));
        }

        /// <summary>
        /// Caches only successful lookups, so a miss rescans storage on every call. The cache is
        /// not keyed by superpower; it is cleared at each Evaluate, and within one evaluation the
        /// superpower id is the same.
        /// </summary>
        private INation GetNation(int superpowerId, int graphId)
        {
            if (_nationsLookup.TryGetValue(graphId, out INation nation))
            {
                return nation;
            }

            INation foundNation = _nationsStorage.FirstOrDefault(n => n.GraphId == graphId && n.Owner == superpowerId);

            if (foundNation == null)
            {
                return null;
            }

            _nationsLookup.Add(graphId, foundNation);

            return foundNation;
        }

        /// <summary>
        /// Targets the origin nation's country position, so the dome goes on the chosen nation.
        /// </summary>
        private class PossibleIronDomePlacement : BotPossibleAction<Vector3>
        {
            public override ICommand<Vector3> UnderlyingCommand { get; }
            public override Vector3 CommandParam { get; }

            public PossibleIronDomePlacement(float defense, float offense, float production, INation origin, GameActionType type,
                ICommand<Vector3> command)
                : base(defense, offense, production, origin, type)
            {
                UnderlyingCommand = command;
                CommandParam = origin.Country.Position;
            }
        }
    }
}
