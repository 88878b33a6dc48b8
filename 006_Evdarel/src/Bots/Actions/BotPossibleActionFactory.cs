/*
 * Front end through which bot logic asks for candidate actions. It holds one specialised factory
 * per action kind and forwards each request to the matching one. Create dispatches on
 * GameActionType. Dedicated methods cover mercy-scaled attacks, defenses, first strikes and
 * negotiations. For construction, it first rebuilds a shared list of rocket types the superpower
 * may build, then passes that list on.
 */
using System.Collections.Generic;
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.Bots.Perception;
using Evdarel.Countries;
using Evdarel.GameActions;
using Evdarel.Nations;
using Evdarel.Rockets;
using JetBrains.Annotations;
using UnityEngine;

namespace Evdarel.Bots.Actions
{
    /// <summary>
    /// Bot action factory. Used for create possible bot actions.
    /// </summary>
    [UsedImplicitly]
    public sealed class BotPossibleActionFactory
    {
        private readonly PossibleNegotiationsFactory _negotiationsFactory;
        private readonly PossibleExpansionsFactory _expansionsFactory;
        private readonly PossibleConstructionFactory _constructionFactory;
        private readonly PossibleAttackFactory _attackFactory;
        private readonly PossibleDefendFactory _defendFactory;
        private readonly PossibleResearchFactory _researchFactory;
        /// <summary>
        /// A single buffer reused across calls. RefreshAvailableRockets clears it and refills it
        /// before each construction request, so callers must not keep the list after the next
        /// Construct call.
        /// </summary>
        private readonly List<WeaponType> _availableRockets;

        /// <summary>
        /// Constructor for PossibleActionsFactory.
        /// </summary>
        public BotPossibleActionFactory(PossibleExpansionsFactory expansionsFactory,
            PossibleConstructionFactory constructionFactory, PossibleAttackFactory attackFactory,
            PossibleDefendFactory defendFactory, PossibleResearchFactory researchFactory,
            PossibleNegotiationsFactory negotiationsFactory)
        {
            _expansionsFactory = expansionsFactory.AssertNotNull();
            _constructionFactory = constructionFactory.AssertNotNull();
            _attackFactory = attackFactory.AssertNotNull();
            _defendFactory = defendFactory.AssertNotNull();
            _researchFactory = researchFactory.AssertNotNull();
            _negotiationsFactory = negotiationsFactory.AssertNotNull();
            _availableRockets = new List<WeaponType>();
        }


        /// <summary>
        /// Create defend actions.
        /// </summary>
        /// <returns>All possible defend actions.</returns>
        public IEnumerable<IActionValuePerception> CreateDefenses(IBot self)
        {
            return _defendFactory.Create(self);
        }

        /// <summary>
        /// Create attack actions for particular nation based on mercy.
        /// </summary>
        /// <returns>All possible attacks on nation</returns>
        public IEnumerable<IAggressiveActionValuePerception> CreateAttacks(IBot self, INation target, float mercy)
        {
            // Mercy is clamped to [0,1] and inverted into the attack bias. For example, mercy 0.3
            // gives bias 0.7, and mercy 1.5 or above gives bias 0, which zeroes every attack
            // score.
            return _attackFactory.Create(self, target, 1 - Mathf.Clamp01(mercy));
        }

        /// <summary>
        /// Create possible action based on passed type.
        /// </summary>
        /// <param name="type">Action type</param>
        /// <param name="self">Acting superpower</param>
        /// <param name="nation">Target nation</param>
        /// <returns>Possible actions of given type</returns>
        public IEnumerable<IActionValuePerception> Create(GameActionType type, IBot self, INation nation)
        {
            switch (type)
            {
                case GameActionType.Attack:
                    // Generic attack requests are not scaled down; this matches mercy 0 in
                    // CreateAttacks.
                    return _attackFactory.Create(self, nation, 1f);
                case GameActionType.Expand:
                    return _expansionsFactory.Create(self, nation);
                case GameActionType.Defend:
                    return _defendFactory.Create(self);
                case GameActionType.Construct:
                    // Must run before the construction factory reads _availableRockets; otherwise
                    // it would see the previous bot's rocket list.
                    RefreshAvailableRockets(self);
                    // The current perception of the nation is looked up by its graph id, so the
                    // nation must already be present in the bot's NationsPerception.
                    return _constructionFactory.Create(self, nation, self.NationsPerception[nation.GraphId],
                        _availableRockets);
                case GameActionType.Research:
                    return _researchFactory.Create(self, nation);
                default:
                    // Any other type, such as Deconstruct, is not built here and throws.
                    throw new System.ArgumentException($"Failed to create possible actions of type: {type}");
            }
        }


        /// <summary>
        /// Cruise is always offered. IRBM and ICBM are added only when the superpower's effect
        /// counter of the same name is above zero.
        /// </summary>
        private void RefreshAvailableRockets(IBot self)
        {
            _availableRockets.Clear();
            _availableRockets.Add(WeaponType.Cruise);
            if (self.Superpower.Effects.Get<int>("IRBM") > 0)
                _availableRockets.Add(WeaponType.IRBM);

            if (self.Superpower.Effects.Get<int>("ICBM") > 0)
                _availableRockets.Add(WeaponType.ICBM);
        }

        public IActionValuePerception CreateNegotiations(IBot self, List<IBot> others)
        {
            return _negotiationsFactory.Create(self, others);
        }

        public PossibleFirstStrike CreateFirstStrike(IBot self, INation target)
        {
            return _attackFactory.CreateFirstStrike(self, target);
        }

        public bool IsNegotiating(IBot self)
        {
            return _negotiationsFactory.IsNegotiating(self);
        }
    }
}
