/*
 * Creates the command that runs research ads.
 */
using Ralvevik.MVRP.Command;

namespace Evdarel.Research
{
    public interface IResearchAdsProvider
    {
        Command CreateResearchAdsCommand();
    }
}
