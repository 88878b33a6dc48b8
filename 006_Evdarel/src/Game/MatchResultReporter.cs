/*
 * Receives a MatchResult and winds down the match in two stages. OnMatchResult freezes bots,
 * disposes game actions and clears saved game state. It then runs the ads command if it can
 * execute, or else goes straight to HandleMatchResult. The ad's finish callback calls the same
 * handler, so the result waits in _pendingResult between the two stages. HandleMatchResult
 * disposes gameplay controllers and submits the result to progression while listening for unlocks.
 * It then opens the matching ending window and switches the music, disposes pause control,
 * triggers the Unlockables tutorial and sends a game-over analytics event.
 */
using static Ralvevik.BlindUtilities.DebugUtilities.BlindAssertions;
using Ralvevik.MVRP.Command;
using Ralvevik.MVRP.Storage;
using Evdarel.Ads;
using Evdarel.Analytics;
using Evdarel.Audio.Music;
using Evdarel.Bots;
using Evdarel.Game.Ending;
using Evdarel.Game.Ending.HiddenMessage;
using Evdarel.Game.Pause;
using Evdarel.Game.Session;
using Evdarel.GameActions;
using Evdarel.Progression;
using Evdarel.Serialization;
using Evdarel.UiImplementation.Announcements;
using Evdarel.UiImplementation.Announcements.Announcers;
using Evdarel.UiSystem.BaseTypes;
using Evdarel.Achievements.Unlocks;
using Evdarel.Tutorial;
using JetBrains.Annotations;
using Zenject;

namespace Evdarel.Game
{
    [UsedImplicitly]
    public sealed class MatchResultReporter
    {
        private readonly IAnnouncer<string> _unlocksAnnouncer;
        private readonly IUnlocksMonitor _unlocksMonitor;

        private readonly AnnouncementsPresenter _announcementsPresenter;
        private readonly GameSessionController _gameSessionController;
        private readonly ISingletonStorage<IGameSession> _session;
        private readonly MainMenuMusicController _musicController;
        private readonly IWindowVisibilityManager _windowVisibilityManager;
        private readonly PlayerProgressionTracker _playerProgressionTracker;
        private readonly HiddenMessagePresenter _hiddenMessagePresenter;
        private readonly ITutorialTrigger _tutorialTrigger;
        private readonly IBotOverrides _botOverrides;
        private readonly GameActionsController _gameActionsController;
        private readonly SerializationRequest _serializationRequest;
        private readonly ICommand _watchAdsCommand;
        private readonly GameplayPauseController _pauseController;
        private readonly AnalyticsManager _analyticsManager;

        /// <summary>
        /// Written by OnMatchResult and read by HandleMatchResult, which may run later from the ad
        /// callback. A second OnMatchResult before then replaces the stored value.
        /// </summary>
        private MatchResult _pendingResult;

        public MatchResultReporter(ISingletonStorage<IGameSession> session,
                                   PlayerProgressionTracker playerProgressionTracker, IWindowVisibilityManager windowVisibilityManager, AnnouncementsPresenter announcementsPresenter, MainMenuMusicController musicController, HiddenMessagePresenter hiddenMessagePresenter,
                                   ITutorialTrigger tutorialTrigger, IUnlocksMonitor unlocksMonitor, IAnnouncer<string> unlocksAnnouncer,
                                   IBotOverrides botOverrides, IAdsCommandFactory adsCommandFactory,
                                   GameSessionController gameSessionController, GameActionsController gameActionsController, 
                                   SerializationRequest serializationRequest, GameplayPauseController pauseController, AnalyticsManager analyticsManager)
        {
            _unlocksAnnouncer = AssertNotNull(unlocksAnnouncer);
            _unlocksMonitor = AssertNotNull(unlocksMonitor);
            _announcementsPresenter = AssertNotNull(announcementsPresenter);
            _session = AssertNotNull(session);
            _musicController = AssertNotNull(musicController);
            _gameSessionController = AssertNotNull(gameSessionController);
            _windowVisibilityManager = AssertNotNull(windowVisibilityManager);
            _playerProgressionTracker = AssertNotNull(playerProgressionTracker);
            _hiddenMessagePresenter = AssertNotNull(hiddenMessagePresenter);
            _tutorialTrigger = AssertNotNull(tutorialTrigger);
            _botOverrides = AssertNotNull(botOverrides);
            _gameActionsController = AssertNotNull(gameActionsController);
            _serializationRequest = AssertNotNull(serializationRequest);
            // The finish callback ignores its argument, so match-end handling continues whatever
            // value the ad system passes it.
            _watchAdsCommand = adsCommandFactory.Create(new AdsCallbacks{AdsFinish = _ => {HandleMatchResult();}});
            _pauseController = AssertNotNull(pauseController);
            _analyticsManager = AssertNotNull(analyticsManager);
        }

        public void OnMatchResult(MatchResult result)
        {
            _pendingResult = result;

			// Bots are frozen first, before any gameplay teardown in this method.
			_botOverrides.Freeze = true;

            _gameActionsController.Dispose();
            _session.Value.Description.ClearGameSave();
            _serializationRequest.Clear();

            // When the ads command cannot execute, handling runs synchronously inside this call.
            if (_watchAdsCommand.CanExecute())
            {
                _watchAdsCommand.Execute();
            }
            else
            {
                HandleMatchResult();
            }
        }

        private void HandleMatchResult()
        {
            var result = _pendingResult;

            _gameSessionController.Dispose();
            _announcementsPresenter.Dispose();
            
            // The handler is attached only around SubmitMatchResult. This way, only unlocks raised
            // while that call runs become announcements, and the subscription does not outlive it.
            _unlocksMonitor.SuperpowerUnlocked += OnSuperpowerUnlocked;
            _playerProgressionTracker.SubmitMatchResult(result);
            _unlocksMonitor.SuperpowerUnlocked -= OnSuperpowerUnlocked;

            // All windows are closed before the ending window opens, so the ending window is the
            // only one left open.
            _windowVisibilityManager.CloseAllWindows();

            // TrueWin opens the TrueEnding window without properties and skips the hidden message
            // presenter. Every other result goes to that presenter and to the Ending window.
            if (result.Result == GameResult.TrueWin)
            {
                _windowVisibilityManager.OpenWindow("TrueEnding");
            }
            else
            {
                _hiddenMessagePresenter.OnGameFinished(result);
                _windowVisibilityManager.OpenWindow("Ending", new GameEndingProperties(result));
            }
            
            _musicController.OnGameplayFinished();

            _pauseController.Dispose();
            
            _tutorialTrigger.TriggerTutorialSequence(TutorialStepId.Unlockables);

            // The session is read again here for its description, after the session controller has
            // been disposed.
            _analyticsManager.TriggerGameOverEvent(result, _session.Value.Description);
        }

        private void OnSuperpowerUnlocked(string superpowerName)
        {
            _unlocksAnnouncer.PostAnnouncement(superpowerName);
        }
    }
}
