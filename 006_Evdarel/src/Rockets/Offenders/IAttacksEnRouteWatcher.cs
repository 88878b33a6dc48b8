/*
 * Reports attacks heading for a country by graph id: their count, potential damage and the
 * offenders themselves.
 */
using System.Collections.Generic;

namespace Evdarel.Rockets.Offenders
{
    public interface IAttacksEnRouteWatcher
    {
        int GetNumberOfAttacksOnCountry(int graphId);
        float GetPotentialDamageToCountry(int graphId);
        List<IOffender> GetAttacksOnCountry(int graphId);
    }
}
