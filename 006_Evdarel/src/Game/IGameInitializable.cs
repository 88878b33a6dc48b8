/*
 * Single Init call for game-level setup.
 */
namespace Evdarel.Game
{
    public interface IGameInitializable
    {
        void Init();
    }
}
