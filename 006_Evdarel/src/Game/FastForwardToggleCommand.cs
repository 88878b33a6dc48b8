/*
 * Toggles game fast-forward on and off, allowed only while the game session's current state is
 * Idle. The command listens to the session state stream and re-raises its can-execute notice on
 * each change, and Dispose ends that subscription.
 */
using System;
using Ralvevik.MVRP.Command;
using Evdarel.Game.Session;
using Evdarel.Game.State;
using JetBrains.Annotations;
using UniRx;
using Zenject;
using static Ralvevik.BlindUtilities.DebugUtilities.BlindAssertions;

namespace Evdarel.Game
{
    [UsedImplicitly]
    public sealed class FastForwardToggleCommand : Command, IDisposable
    {
        private readonly ITimeManipulationService _timeManipulation;
        private readonly IGameSessionController _gameSession;
        private readonly IDisposable _subscription;

        public FastForwardToggleCommand(ITimeManipulationService timeManipulation, IGameSessionController gameSession)
        {
            _timeManipulation = timeManipulation.AssertNotNull();
            _gameSession = gameSession.AssertNotNull();

            _subscription = _gameSession.CurrentState
                .Subscribe(_ => NotifyCanExecuteChanged());
        }

        public override bool CanExecute()
        {
            // A null current state compares as not Idle, so the command is disabled then.
            return _gameSession.CurrentState.Value?.Type == GameSessionStateType.Idle;
        }

        protected override void ExecuteImpl()
        {
            // Execute flips the mode: a fast-forwarded clock is reset, otherwise fast-forward
            // starts.
            if (_timeManipulation.IsFastForwarded)
            {
                _timeManipulation.Reset();
                return;
            }

            _timeManipulation.FastForward();
        }

        public void Dispose()
        {
            _subscription?.Dispose();
        }

        [UsedImplicitly]
        public sealed class Factory : PlaceholderFactory<FastForwardToggleCommand>
        { }
    }
}
