/*
 * Finds nations by country id and lets a superpower claim a country, as its capital or as a plain
 * nation.
 */
using Evdarel.Countries;

namespace Evdarel.Nations
{
    public interface INationsController
    {
        INation GetNationByCountryId(int countryId);
        INation ClaimCapital(int superpowerId, int countryId);
        INation ClaimNation(int superpowerId, int countryId);
    }
}
