/*
 * Drives session states. It exposes the current state as a reactive property, adds local or remote
 * players, and switches state by type or by superweapon.
 */
using Evdarel.Game.State;
using Evdarel.Players;
using Evdarel.Rockets;
using UniRx;

namespace Evdarel.Game.Session
{
    public interface IGameSessionController
    {
        IReadOnlyReactiveProperty<IGameSessionState> CurrentState { get; }
        void AddLocalPlayer(IPlayer player);
        void AddRemotePlayer(IPlayer player);
        void TransitionToState(GameSessionStateType targetState);
        void TransitionToSuperweaponState(WeaponType weapon);
    }
}
