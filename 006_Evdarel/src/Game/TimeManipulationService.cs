/*
 * Sets the time manager's scale to one of four rates and reports each change to the reporter. The
 * rates are normal speed 1, a fast-forward rate read once from game settings, a slow rate taken
 * from the local player's superpower effects, and 0 while paused. The constructor registers the
 * service with the pause system, and Dispose unregisters it. Init has to run before SlowDown,
 * because Init finds the local superpower from the session's selected id; Init also puts the scale
 * back to 1. Unpausing goes through Reset, so a fast-forward or slow-down that was active before
 * the pause is not restored.
 */
using System;
using Ralvevik.BlindTime.TimeControl;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.DataManagement;
using Ralvevik.MVRP.Storage;
using Evdarel.Game.Session;
using Evdarel.Superpowers;
using UnityEngine;

namespace Evdarel.Game
{
    public sealed class TimeManipulationService : ITimeManipulationService, IGameInitializable, IPausable, IDisposable
    {
        private readonly IPause _pause;
        private readonly ITimeManager _timeManager;
        private readonly ITimeManipulationReporter _reporter;
        private readonly IEntitiesStorage<ISuperpower> _superpowersStorage;
        private readonly ISingletonStorage<IGameSession> _sessionStorage;
        private readonly float _fastForwardTime;
        
        private ISuperpower _localSuperpower;

        /// <summary>
        /// Compares with a tolerance because TimeScale is a float, so this is true only while the
        /// scale matches the configured fast-forward rate.
        /// </summary>
        public bool IsFastForwarded => Mathf.Approximately(_timeManager.TimeScale, _fastForwardTime);

        private bool _isPaused;
        public bool IsPaused
        {
            get => _isPaused;
            set
            {
                _isPaused = value;

                // Pausing reports Reset, so the reporter hides the fast-forward indicator while
                // the scale is held at 0.
                if (value)
                {
                    _timeManager.TimeScale = 0;
                    _reporter.OnTimeScaleChanged(TimeEventType.Reset);
                }
                else
                {
                    Reset();
                }
            }
        }

        public TimeManipulationService(IPause pause, ITimeManager timeManager, ITimeManipulationReporter reporter,
            IDataRepositoryReader dataReader, IEntitiesStorage<ISuperpower> superpowersStorage, ISingletonStorage<IGameSession> sessionStorage)
        {
            _pause = BlindAssertions.AssertNotNull(pause);
            _timeManager = BlindAssertions.AssertNotNull(timeManager);
            _reporter = BlindAssertions.AssertNotNull(reporter);
            _sessionStorage = BlindAssertions.AssertNotNull(sessionStorage);
            BlindAssertions.AssertNotNull(dataReader);
            _superpowersStorage = BlindAssertions.AssertNotNull(superpowersStorage);
            
            // The fast-forward rate is read once here, so later changes to the settings data are
            // not picked up by this instance.
            _fastForwardTime = dataReader.Read(" Game Settings", "Base Fast Forward").GetFloat();
            _pause.AddPausable(this);
        }

        public void Init()
        {
            int localSuperpowerId = BlindAssertions.AssertNotNull(_sessionStorage).Value.Description.SelectedSuperpower;
            // FirstOrDefault leaves _localSuperpower null when no stored superpower has the
            // selected id, and SlowDown reads its effects, so it needs a match.
            _localSuperpower = _superpowersStorage.FirstOrDefault(s => s.StaticData.SuperpowerId == localSuperpowerId);
            _timeManager.TimeScale = 1;
            _reporter.OnTimeScaleChanged(TimeEventType.Reset);
        }

        public void FastForward()
        {
            _timeManager.TimeScale = _fastForwardTime;
            _reporter.OnTimeScaleChanged(TimeEventType.FastForward);
        }

        public void SlowDown()
        {
            // The slow rate comes from the local superpower's "MenuTimescale" effect, so it
            // depends on which superpower the session selected.
            _timeManager.TimeScale = _localSuperpower.Effects.Get<float>("MenuTimescale");
            _reporter.OnTimeScaleChanged(TimeEventType.SlowDown);
        }

        public void Reset()
        {
            _timeManager.TimeScale = 1;
            _reporter.OnTimeScaleChanged(TimeEventType.Reset);
        }

        public void Dispose()
        {
            _pause.RemovePausable(this);
        }
    }
}
