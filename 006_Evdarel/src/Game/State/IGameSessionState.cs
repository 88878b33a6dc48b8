/*
 * Session state with enter and exit hooks that asks for transitions through an event.
 */
using System;

namespace Evdarel.Game.State
{
    public interface IGameSessionState
    {
        GameSessionStateType Type { get; }
        void Enter();
        void Exit();

        event Action<GameSessionStateType> TransitionRequested;
    }
}
