/*
 * Returns the research effect stored under a string key.
 */
using Evdarel.Research.Data;

namespace Evdarel.Research.Effects
{
    public interface IResearchEffectsReader
    {
        ResearchEffect Get(string key);
    }
}
