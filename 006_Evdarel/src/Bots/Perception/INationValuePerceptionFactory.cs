/*
 * Builds a nation value perception for a beholder superpower, using a bot personality. The three
 * overloads differ only in whether the target is given as a country id, an ICountry or an INation.
 */
using Evdarel.Bots.Personalities;
using Evdarel.Countries;
using Evdarel.Nations;

namespace Evdarel.Bots.Perception
{
    public interface INationValuePerceptionFactory
    {
        INationValuePerception Create(int beholder, int countryId, IBotPersonality personality);
        
        INationValuePerception Create(int beholder, ICountry country, IBotPersonality personality);

        INationValuePerception Create(int beholder, INation nation, IBotPersonality personality);
    }
}
