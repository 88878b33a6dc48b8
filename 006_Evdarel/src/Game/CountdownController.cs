/*
 * Runs the pre-round countdown held in the shared state of war, keeping a ceasefire on while it
 * runs. Init reads RoundStartCountdown: a positive value resumes counting from there, a negative
 * one first waits gameStartDelay seconds and then counts down from 3, and zero leaves the round
 * open. Only one updateable is subscribed to the loop at a time, swapped through
 * CurrentUpdateable. The countdown's Finished handler lifts the ceasefire and unsubscribes it, and
 * Dispose unsubscribes whatever is still running.
 */
using System;
using Ralvevik.BlindTime.Update.Listeners;
using Ralvevik.BlindTime.Update.Managers;
using Ralvevik.MVRP.Storage;
using JetBrains.Annotations;
using static Ralvevik.BlindUtilities.DebugUtilities.BlindAssertions;

namespace Evdarel.Game
{
    [UsedImplicitly]
    public sealed class CountdownController : IGameInitializable, IDisposable
    {
        private const int COUNTDOWN_TICKS = 3;
        private const float COUNTDOWN_PERIOD = 1f;

        private readonly ILoopManager _loopManager;
        private readonly float _gameStartDelay;
        private readonly ISingletonStorage<IStateOfWar> _stateOfWarStorage;

        private IUpdateable _currentUpdateable;

        private IUpdateable CurrentUpdateable
        {
            get => _currentUpdateable;
            // Swapping unsubscribes the old updateable before subscribing the new one, so
            // assigning null just stops the current timer.
            set
            {
                if (_currentUpdateable != null)
                {
                    _loopManager.UnsubscribeTimeDependant(_currentUpdateable);
                }

                _currentUpdateable = value;

                if (_currentUpdateable != null)
                {
                    _loopManager.SubscribeTimeDependant(_currentUpdateable);
                }
            }
        }

        public CountdownController(
            float gameStartDelay,
            ILoopManager loopManager,
            ISingletonStorage<IStateOfWar> stateOfWarStorage)
        {
            _gameStartDelay = gameStartDelay;
            _loopManager = loopManager.AssertNotNull();
            _stateOfWarStorage = stateOfWarStorage.AssertNotNull();
        }

        public void Init()
        {
            var stateOfWar = _stateOfWarStorage.Value;

            // Any nonzero countdown means a ceasefire, whether it is still to be started
            // (negative) or in progress (positive); zero means the round has begun.
            stateOfWar.IsCeasefire = stateOfWar.RoundStartCountdown != 0;

            if (stateOfWar.RoundStartCountdown > 0)
            {
                StartCounting(stateOfWar);
                return;
            }

            if (stateOfWar.RoundStartCountdown < 0)
            {
                var wait = new WaitBeforeCounting(_gameStartDelay);
                // The handler sets CurrentUpdateable to the new Count, which unsubscribes this
                // wait; until then its timer stays at or below zero, so Finished is raised on each
                // update.
                wait.Finished += () =>
                {
                    stateOfWar.RoundStartCountdown = COUNTDOWN_TICKS;
                    StartCounting(stateOfWar);
                };
                CurrentUpdateable = wait;
            }
        }

        public void Dispose()
        {
            if (CurrentUpdateable != null)
            {
                CurrentUpdateable = null;
            }
        }

        private void StartCounting(IStateOfWar stateOfWar)
        {
            var count = new Count(stateOfWar, COUNTDOWN_PERIOD);
            count.Finished += () =>
            {
                _stateOfWarStorage.Value.IsCeasefire = false;
                CurrentUpdateable = null;
            };
            CurrentUpdateable = count;
        }

        private class WaitBeforeCounting : IUpdateable
        {
            private float _timer;
            public int UpdatePriority => 0;

            public event Action Finished;
            public WaitBeforeCounting(float waitTime)
            {
                _timer = waitTime;
            }

            public void OnUpdate(float deltaTime)
            {
                _timer -= deltaTime;
                if (_timer <= 0)
                {
                    Finished?.Invoke();
                }
            }
        }

        private class Count : IUpdateable
        {
            private readonly IStateOfWar _stateOfWar;
            private readonly float _timePeriod;
            private float _timer;
            public int UpdatePriority => 0;

            public event Action Finished;
            public Count(IStateOfWar stateOfWar, float timePeriod)
            {
                _stateOfWar = stateOfWar;
                _timePeriod = timePeriod;
                _timer = _timePeriod;
            }

            /// <summary>
            /// Each period takes one off the shared countdown, and Finished is raised on the update
            /// after it reaches 0. Example from 3 with a 1 s period: about 1 s gives 2, 2 s gives
            /// 1, 3 s gives 0, and the next update finishes. The timer resets to a full period, so
            /// time past zero in a long frame is not carried over.
            /// </summary>
            public void OnUpdate(float deltaTime)
            {
                if (_stateOfWar.RoundStartCountdown == 0)
                {
                    Finished?.Invoke();
                    return;
                }

                _timer -= deltaTime;
                if (_timer <= 0 && _stateOfWar.RoundStartCountdown > 0)
                {
                    _stateOfWar.RoundStartCountdown -= 1;
                    _timer = _timePeriod;
                }
            }
        }
    }
}
