/*
 * InProgress and Started share zero, so they are the same value.
 */
namespace Evdarel.GameActions
{
    public enum GameActionState
    {
        Started,
        InProgress = Started,
        Completed,
        Cancelled,
        Paused
    }
}
