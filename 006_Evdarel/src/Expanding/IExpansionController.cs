/*
 * Starts an expansion as a game action, and checks whether a nation can expand to a country.
 */
using Evdarel.GameActions;
using Evdarel.Nations;

namespace Evdarel.Expanding
{
    public interface IExpansionController
    {
        IGameAction Expand(INation expandingNation, int countryId, int superpowerId);
        bool CanExpandTo(INation nation, int countryId);
    }
}
