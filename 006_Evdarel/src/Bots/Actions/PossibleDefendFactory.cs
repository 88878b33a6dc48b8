/*
 * Builds the bot's defensive options against enemy offenders that threaten its own nations. Create
 * indexes the bot's nations by graph id and collects every offender owned by another superpower,
 * skipping any that approach in stealth. For each damage entry that falls on one of its own
 * countries, it measures how far the perceived value of that country would shift if the hit
 * landed, and sums these shifts per offender. The summed impacts go to the superweapon provider
 * for defensive superweapon actions, and also become one PossibleDefend for each own nation whose
 * manual defend command can target the offender. The lookup and impact map are fields cleared at
 * the start of every call, so each call overwrites the previous call's data.
 */
using System.Collections.Generic;
using Ralvevik.BlindUtilities.DataUtilities;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.MVRP.Storage;
using Evdarel.Bots.Perception;
using Evdarel.Nations;
using Evdarel.Rockets.Offenders;
using JetBrains.Annotations;

namespace Evdarel.Bots.Actions
{
    [UsedImplicitly]
    public sealed class PossibleDefendFactory
    {
        private readonly CountryImaginaryState.Repository _imaginaryCountriesRepository;
        private readonly IEntitiesStorage<IOffender> _offendersStorage;
        private readonly IEntitiesStorage<INation> _nationsStorage;
        private readonly INationValuePerceptionFactory _perceptionFactory;

        private readonly List<IOffender> _enemyOffenders;

        private readonly Dictionary<int, INation> _ownNationsLookup;
        private readonly Dictionary<IOffender, GeneralValuePerception> _perceivedImpact;

        public PossibleDefendFactory(IEntitiesStorage<IOffender> offendersStorage, IEntitiesStorage<INation> nationsStorage, INationValuePerceptionFactory perceptionFactory,
            CountryImaginaryState.Repository imaginaryCountriesRepository)
        {
            _offendersStorage = offendersStorage.AssertNotNull();
            _nationsStorage = nationsStorage.AssertNotNull();
            _perceptionFactory = perceptionFactory.AssertNotNull();
            _imaginaryCountriesRepository = imaginaryCountriesRepository.AssertNotNull();

            _enemyOffenders = new List<IOffender>();
            _ownNationsLookup = new Dictionary<int, INation>();
            _perceivedImpact = new Dictionary<IOffender, GeneralValuePerception>();
        }

        public IEnumerable<IActionValuePerception> Create(IBot self)
        {
            var result = new List<IActionValuePerception>();
            // Both reused collections are cleared first so nations and impacts from the previous
            // call do not carry over into this one.
            _ownNationsLookup.Clear();
            _perceivedImpact.Clear();

            for (int i = 0, count = self.Superpower.Nations.Count; i < count; i++)
            {
                var nation = self.Superpower.Nations[i];
                // Dictionary.Add throws on a duplicate key, so the superpower's nations must have
                // distinct graph ids.
                _ownNationsLookup.Add(nation.GraphId, nation);
            }

            // Refills the reused _enemyOffenders list in place with offenders whose owner differs
            // from the bot's superpower.
            _offendersStorage.WhereNonAlloc(offender => offender.OwnerId != self.Superpower.StaticData.SuperpowerId, _enemyOffenders);

            for (int i = 0, count = _enemyOffenders.Count; i < count; i++)
            {
                var offender = _enemyOffenders[i];
                if (offender.IsApproachingInStealth())
                    continue;

                foreach (var damagePair in offender.DamageDistribution)
                {
                    // Damage keys are country graph ids; entries for countries the bot does not
                    // own are ignored.
                    if (!_ownNationsLookup.ContainsKey(damagePair.Key))
                        continue;

                    var nation = _nationsStorage.FirstOrDefault(n => n.Country.GraphId == damagePair.Key);
                    // The value is perceived on the imaginary state before and after the damage is
                    // applied, so their difference is what this hit would cost.
                    var lastState = _imaginaryCountriesRepository.Create(nation.Country);
                    var oldValue = new GeneralValuePerception(_perceptionFactory.Create(self.Superpower.StaticData.SuperpowerId, lastState, self.Personality));
                    lastState.DealDamage(damagePair.Value);

                    // The difference is taken as an absolute value, so a drop in perceived value
                    // counts as a positive impact.
                    var impactDifference = (new GeneralValuePerception(_perceptionFactory.Create(self.Superpower.StaticData.SuperpowerId, lastState, self.Personality)) - oldValue).Abs();
                    // The summing merge accumulates: an offender that damages two own countries
                    // ends up with the sum of both impacts.
                    _perceivedImpact.UpdateValue(_enemyOffenders[i], impactDifference, (l, r) => l + r);
                }
            }

            result.AddRange(self.SuperweaponActionsProvider.GetDefensiveActions(_perceivedImpact));

            foreach (var nation in _ownNationsLookup.Values)
            {
                foreach (var kvp in _perceivedImpact)
                {
                    // Every own nation is paired with every perceived offender, so there are at
                    // most nations × offenders defend options.
                    if (nation.ManualDefendCommand.CanExecute(kvp.Key))
                        result.Add(new PossibleDefend(kvp.Value, nation, kvp.Key));
                }
            }

            return result;
        }
    }
}
