/*
 * Button stages; Unavailable is 0, so a default value reads as unavailable.
 */
namespace Evdarel.Research.View
{
    public enum Stage
    {
        Unavailable,
        Available,
        Completed
    }
}
