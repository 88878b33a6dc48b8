/*
 * Maps a region to its country ids, and a country id back to its region.
 */
using System.Collections.Generic;

namespace Evdarel.Globe
{
    public interface IRegionProvider
    {
        IReadOnlyList<int> GetCountriesOfRegion(GlobeRegion region);
        GlobeRegion GetRegionByCountryId(int countryId);
    }
}
