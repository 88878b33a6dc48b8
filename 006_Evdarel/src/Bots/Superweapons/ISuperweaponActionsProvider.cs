/*
 * Lists candidate superweapon actions for a bot: aggressive ones with targets, expansion ones, and
 * defensive ones built from a map of offenders to their perceived impact.
 */
using System.Collections.Generic;
using Evdarel.Bots.Actions;
using Evdarel.Bots.Perception;
using Evdarel.Rockets.Offenders;

namespace Evdarel.Bots.Superweapons
{
    public interface ISuperweaponActionsProvider
    {
        IEnumerable<IAggressiveActionValuePerception> GetAggressiveActions();
        IEnumerable<IActionValuePerception> GetDefensiveActions(IReadOnlyDictionary<IOffender, GeneralValuePerception> perceivedImpact);
        IEnumerable<IActionValuePerception> GetExpansionActions();
    }
}
