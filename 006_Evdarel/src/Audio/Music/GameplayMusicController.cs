/*
 * Runs the countdown that keeps gameplay in its drama state. A first strike with enough offenders
 * sets IStateOfWar.DramaTime to the configured maximum and joins the update loop. Each update then
 * subtracts frame time until the timer runs out or no offenders are left; at that point the
 * controller leaves the loop and zeroes the timer. When the war state is first stored, a positive
 * DramaTime already in it resumes the countdown.
 */
using System;
using Ralvevik.BlindTime.Update.Listeners;
using Ralvevik.BlindTime.Update.Managers;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.MVRP.Storage;
using Evdarel.Game;
using Evdarel.Rockets.Offenders;
using Evdarel.Superpowers;
using JetBrains.Annotations;

namespace Evdarel.Audio.Music
{
    [UsedImplicitly]
    public sealed class GameplayMusicController : IUpdateable, IDisposable
    {
        private readonly ILoopManager _loopManager;
        private readonly AudioSettings.Gameplay _settings;
        private readonly ISingletonStorage<IStateOfWar> _stateOfWarStorage;
        private readonly IEntitiesStorage<IOffender> _offendersStorage;
        private readonly IFirstStrikeNotifier _firstStrikeNotifier;

        public int UpdatePriority => 0;
        private IStateOfWar StateOfWar => _stateOfWarStorage.Value;

        public GameplayMusicController(IEntitiesStorage<IOffender> offendersStorage,
                                       IFirstStrikeNotifier firstStrikeNotifier,
                                       ILoopManager loopManager, 
                                       ISingletonStorage<IStateOfWar> stateOfWarStorage, 
                                       AudioSettings.Gameplay settings)
        {
            _settings = settings.AssertIsNotNull();
            _loopManager = loopManager.AssertIsNotNull();
            _offendersStorage = offendersStorage.AssertIsNotNull();
            _stateOfWarStorage = stateOfWarStorage.AssertIsNotNull();

            _stateOfWarStorage.Added += OnStateOfWarAdded;
            
            _firstStrikeNotifier = firstStrikeNotifier.AssertIsNotNull();
            _firstStrikeNotifier.FirstStrikeLaunched += OnFirstStrikeLaunched;
        }

        /// <summary>
        /// Example: MaxDramaDuration 30 and deltaTime 0.02 give 29.98 after one frame. If the
        /// offender list empties earlier, the timer is cut to 0 at once instead of being left
        /// positive.
        /// </summary>
        public void OnUpdate(float deltaTime)
        {
            StateOfWar.DramaTime -= deltaTime;

            if (StateOfWar.DramaTime > 0 && _offendersStorage.Entities.Count != 0)
                return;

            _loopManager.Unsubscribe(this);
            StateOfWar.DramaTime = 0;
        }

        public void Dispose()
        {
            _firstStrikeNotifier.FirstStrikeLaunched -= OnFirstStrikeLaunched;
            _loopManager.Unsubscribe(this);
        }

        private void OnStateOfWarAdded(IStateOfWar stateOfWar)
        {
            // Handles only the first Added event, so a later stored state does not resubscribe the
            // loop.
            _stateOfWarStorage.Added -= OnStateOfWarAdded;
            
            if (stateOfWar.DramaTime > 0)
                _loopManager.Subscribe(this);
        }

        private void OnFirstStrikeLaunched(ISuperpower superpower)
        {
            // Skips when drama is already running, so the timer is not reset, or when offenders
            // are below the threshold.
            if (StateOfWar.IsDrama || _offendersStorage.Entities.Count < _settings.CriticalRocketsCount)
                return;
            
            _loopManager.Subscribe(this);
            StateOfWar.DramaTime = _settings.MaxDramaDuration;
        }
    }
}
