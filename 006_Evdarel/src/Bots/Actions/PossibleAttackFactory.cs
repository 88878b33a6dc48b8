/*
 * Builds scored attack candidates for bots. Create walks the bot's own nations and keeps at most
 * one attack per weapon type. For each one, it forecasts the damage around the target position and
 * applies that damage to throwaway copies of each hit country. It sums how the bot's valuation of
 * those countries changes, then scales the total by a bias. CreateFirstStrike packages a bulk
 * rocket strike from the offensive rockets controller into a command gated by the superpower's
 * first-strike ability.
 */
using System.Collections.Generic;
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.Ability;
using Evdarel.Bots.Perception;
using Evdarel.Countries;
using Evdarel.Countries.DamageSystem;
using Evdarel.Nations;
using Evdarel.Rockets;
using Evdarel.Rockets.Offenders;
using Ralvevik.MVRP.Command;
using Ralvevik.MVRP.Storage;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.Assertions;

namespace Evdarel.Bots.Actions
{
    /// <summary>
    /// Factory for create attack action.
    /// </summary>
    [UsedImplicitly]
    public sealed class PossibleAttackFactory
    {
        private readonly IEntitiesStorage<INation> _nationsStorage;
        private readonly CountryImaginaryState.Repository _imaginaryCountriesRepository;
        private readonly IOffendersRepository _offenders;
        private readonly INationValuePerceptionFactory _perceptionFactory;
        private readonly IDamageDealer _damageDealer;
        private readonly IOffensiveRocketsController _offensiveRocketsController;

        /// <summary>
        /// Cleared at the start of each Create call, so each weapon type yields at most one
        /// candidate per call.
        /// </summary>
        private readonly HashSet<WeaponType> _checkList;
        /// <summary>
        /// Shared empty result for a null target; callers must not cast and modify it.
        /// </summary>
        private readonly IAggressiveActionValuePerception[] _empty = new IAggressiveActionValuePerception[0];

        /// <summary>
        /// Constructor for PossibleAttackFactory.
        /// </summary>
        public PossibleAttackFactory(IOffendersRepository offenders, IEntitiesStorage<INation> nationsStorage,
            INationValuePerceptionFactory perceptionFactory, IDamageDealer damageDealer,
            IOffensiveRocketsController offensiveRocketsController,
            CountryImaginaryState.Repository imaginaryCountriesRepository)
        {
            _offenders = offenders.AssertNotNull();
            _nationsStorage = nationsStorage.AssertNotNull();
            _perceptionFactory = perceptionFactory.AssertNotNull();
            _damageDealer = damageDealer.AssertNotNull();
            _offensiveRocketsController = offensiveRocketsController.AssertNotNull();
            _imaginaryCountriesRepository = imaginaryCountriesRepository.AssertNotNull();
            _checkList = new HashSet<WeaponType>();
        }

        /// <summary>
        /// Create attack on given nation based on mercy.
        /// </summary>
        public IEnumerable<IAggressiveActionValuePerception> Create(IBot self, INation target, float bias)
        {
            if (target is null) return _empty;

            var possibleAttacks = new List<IAggressiveActionValuePerception>(3);
            _checkList.Clear();

            var superpowerNations = self.Superpower.Nations;
            for (int i = 0, count = superpowerNations.Count; i < count; i++)
            {
                var type = WeaponType.None;
                var nation = superpowerNations[i];

                // Skips missing nations, nations without silos, and nations already busy with an
                // activity.
                if (nation is null || nation.Silos.Count == 0 || nation.Activity != null)
                    continue;

                // The nation's currently selected offender decides the weapon; a type already
                // taken by an earlier nation is skipped.
                if (nation.AttackCommand.CanExecute(target.Country.Position) &&
                    !_checkList.Contains(nation.AttackCommand.SelectedOffenderData.Type))
                {
                    type = nation.AttackCommand.SelectedOffenderData.Type;
                }

                if (type == WeaponType.None) continue;

                _checkList.Add(type);
                var targetRadius = _offenders.GetOffenderData(type).ImpactRadius;
                // The forecast maps the graph id of each affected country to its damage within the
                // offender's impact radius.
                var damageMap = _damageDealer.ForecastDamageDistribution(target.Country.Position, targetRadius);

                var perception = new GeneralValuePerception();

                var invokerAttackedHimself = false;
                foreach (var graphId in damageMap.Keys)
                {
                    // Linear search of all nations per affected country; ids with no matching
                    // nation are ignored.
                    var victim = _nationsStorage.FirstOrDefault(n => n.Country.GraphId == graphId);

                    if (victim is null)
                        continue;

                    // If any country in the blast belongs to the bot's own superpower, the whole
                    // candidate from this nation is dropped.
                    if ((victim.Owner == self.Superpower.StaticData.SuperpowerId))
                    {
                        invokerAttackedHimself = true;
                        break;
                    }

                    // Damage goes to an imaginary copy, so the real country is left untouched.
                    var imaginaryVictim = _imaginaryCountriesRepository.Create(victim.Country);

                    var previousPerception =
                        new GeneralValuePerception(
                            _perceptionFactory.Create(self.SuperpowerId, imaginaryVictim, self.Personality));

                    imaginaryVictim.DealDamage(damageMap[graphId]);
                    if (imaginaryVictim.IsDestroyed)
                    {
                        // When the copy is destroyed, all of its previous value is counted as
                        // lost.
                        perception -= previousPerception;
                        continue;
                    }

                    var actionPerception =
                        new GeneralValuePerception(
                            _perceptionFactory.Create(self.SuperpowerId, imaginaryVictim, self.Personality));
                    // Otherwise only the change is added. For example, Offense 5 before damage and
                    // 3 after adds -2.
                    perception += actionPerception - previousPerception;
                }

                if (invokerAttackedHimself)
                    continue;

                // The summed change is passed through Abs and multiplied by bias. With the -2
                // above and bias 0.7, the score is 1.4 if Abs flips the sign.
                possibleAttacks.Add(new PossibleAttack(perception.Abs() * bias, nation,
                    target.Country.Position,
                    target.Owner, target.GraphId));
            }

            return possibleAttacks;
        }

        /// <summary>
        /// The score equals the target's Overall times the number of rockets. For example, Overall
        /// 4 with 3 rockets in the collection gives 12.
        /// </summary>
        public PossibleFirstStrike CreateFirstStrike(IBot self, INation target)
        {
            var attacks = new AttackCollection();
            _offensiveRocketsController.GetFirstStrikeOnTargetNonAlloc(self.Superpower, target.Country.Position,
                attacks);

            var numberOfRockets = attacks.Attacks.Count;
            var rocketsCommand =
                new FirstStrikeCommand(self.Superpower.Abilities.FirstStrike,
                    _offensiveRocketsController.PerformFirstStrike, attacks);

            var value = new PossibleFirstStrike(rocketsCommand, target.Country.Position, numberOfRockets,
                self.NationsPerception[target.GraphId].Overall * numberOfRockets);
            return value;
        }

        /// <summary>
        /// Wraps a stored attack collection so the strike can run later as an ordinary command.
        /// </summary>
        private class FirstStrikeCommand : Command<Vector3>
        {
            private readonly IAbility _ability;
            private readonly System.Action<AttackCollection> _action;
            private readonly AttackCollection _targets;

            public FirstStrikeCommand(IAbility ability, System.Action<AttackCollection> action, AttackCollection targets)
            {
                _ability = ability;
                _action = action;
                _targets = targets;
            }

            public override bool CanExecute()
            {
                // Executable only once the ability's cooldown progress has reached 1.
                return _ability.Cooldown.Progress >= 1;
            }

            protected override void ExecuteImpl()
            {
                // Advances the ability's state machine before launching, so the ability moves on
                // from its ready state as the strike fires.
                _ability.StateMachine.Next();
                _action(_targets);
            }
        }
    }
}
