/*
 * Game outcomes; None is zero, so it is the default.
 */
namespace Evdarel.Game
{
    public enum GameResult
    {
        None,
        Lose,
        Win,
        TrueWin
    }
}
