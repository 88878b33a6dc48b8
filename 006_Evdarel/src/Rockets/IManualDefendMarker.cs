/*
 * Marks a nation for manual defence, or disables all such markers.
 */
using Evdarel.Nations;

namespace Evdarel.Rockets
{
    public interface IManualDefendMarker
    {
        void Enable(INation defendNation);
        void DisableAll();
    }
}
