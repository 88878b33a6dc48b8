/*
 * Controls the gameplay pause. Its two commands set the pause flag on the IGameplayPause model and
 * call the pause manager, and a request that matches the current state is ignored. The controller
 * also listens to the system pause tracker and pauses when the system pauses, but it never
 * unpauses when the system resumes. Initialize creates the model, so it must run before any
 * command executes.
 */
using System;
using Ralvevik.BlindTime.TimeControl;
using Ralvevik.MVRP.Command;
using Ralvevik.MVRP.Model;
using JetBrains.Annotations;
using Zenject;
using static Ralvevik.BlindUtilities.DebugUtilities.BlindAssertions;

namespace Evdarel.Game.Pause
{
    [UsedImplicitly]
    public sealed class GameplayPauseController : IInitializable, IDisposable
    {
        private readonly IPause _pauseManager;
        private readonly ITimeManipulationService _timeManipulationService;

        private readonly IModelFactory<IGameplayPause> _pauseFactory;
        private readonly ISystemPauseTracker _systemPauseTracker;

        private IGameplayPause _gameplayPause;

        public ICommand PauseGameplayCommand { get; }
        public ICommand UnpauseGameplayCommand { get; }

        public GameplayPauseController(
            IModelFactory<IGameplayPause> pauseFactory,
            IPause pauseManager,
            ITimeManipulationService timeManipulationService,
            ISystemPauseTracker systemPauseTracker)
        {
            _pauseFactory = AssertNotNull(pauseFactory);
            _pauseManager = AssertNotNull(pauseManager);
            
            _systemPauseTracker = systemPauseTracker;
            _systemPauseTracker.OnSystemPause += OnSystemPause;

            _timeManipulationService = AssertNotNull(timeManipulationService);

            PauseGameplayCommand = new ConfigurableCommand(() => SetPauseStatus(true));
            UnpauseGameplayCommand = new ConfigurableCommand(() => SetPauseStatus(false));
        }

        public void Initialize()
        {
            _gameplayPause = AssertNotNull(_pauseFactory).Create();
        }

        public void Dispose()
        {
            _systemPauseTracker.OnSystemPause -= OnSystemPause;
        }

        private void SetPauseStatus(bool isPaused)
        {
            // This guard makes repeated pause or unpause requests do nothing, so the manager only
            // sees alternating Pause and Unpause calls.
            if (_gameplayPause.IsPaused == isPaused) return;

            if (isPaused) _pauseManager.Pause();
            else _pauseManager.Unpause();
            
            // The model is updated after the manager, so its subscribers, such as the pause
            // presenter, react once the game is already paused.
            _gameplayPause.IsPaused = isPaused;
        }

        private void OnSystemPause(bool isPaused)
        {
            // A system resume is ignored, so play stays paused until the unpause command runs.
            if(isPaused) SetPauseStatus(true);
        }
    }
}
