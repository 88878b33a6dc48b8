/*
 * Returns the local player's superpower id; LocalPlayerIndex must be a valid index into Players.
 */
namespace Evdarel.Game.Session
{
    public static class GameSessionExtensions
    {
        #region Public API

        public static int GetPlayerSuperpowerId(this IGameSession session)
        {
            return session.Players[session.LocalPlayerIndex].Superpower.StaticData.SuperpowerId;
        }

        #endregion
    }
}
