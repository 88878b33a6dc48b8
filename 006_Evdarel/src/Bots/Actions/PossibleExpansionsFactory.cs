/*
 * Lists the expansion options for one nation of a bot. It reads the countries adjacent to the
 * nation's country in the globe graph and, only when the nation is idle, keeps those the nation's
 * expand command accepts and the bot has a perception value for. It builds one PossibleExpansion
 * from each, using the shared expansion time from static data.
 */
using System.Collections.Generic;
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.Bots.Perception;
using Evdarel.Data;
using Evdarel.Globe;
using Evdarel.Nations;
using JetBrains.Annotations;

namespace Evdarel.Bots.Actions
{
    [UsedImplicitly]
    public sealed class PossibleExpansionsFactory
    {
        private readonly IGlobeInfo _globeInfo;
        private readonly StaticData _staticData;

        /// <summary>
        /// Shared empty array returned for busy nations, so no new list is allocated for them.
        /// </summary>
        private readonly IActionValuePerception[] _empty = new IActionValuePerception[0];

        public PossibleExpansionsFactory(IGlobeInfo globeInfo, StaticData staticData)
        {
            _globeInfo = globeInfo.AssertNotNull();
            _staticData = staticData.AssertNotNull();
        }

        public IEnumerable<IActionValuePerception> Create(IBot self, INation origin)
        {
            var result = new List<IActionValuePerception>(8);
            var possibleExpansions = _globeInfo.Graph[origin.Country.GraphId];

            // A nation that already has an activity running yields no options.
            if (origin.Activity != null)
                return _empty;

            for (int i = 0, count = possibleExpansions.Count; i < count; i++)
            {
                var targetCountry = possibleExpansions[i];
                // Targets with no entry in CountriesPerception are skipped, because there are no
                // values to score them with.
                if (origin.ExpandCommand.CanExecute(targetCountry) && self.CountriesPerception.TryGetValue(targetCountry, out var value))
                    result.Add(new PossibleExpansion(value.Defense, value.Offense, value.Production,  origin, targetCountry, _staticData.ExpansionTime));
            }

            return result;
        }
    }
}
