/*
 * Ties the end-of-match window to a count of unlocked characters saved in persistent data. The
 * window's watch-ads button gets a wrapper command that runs the ad command only while that
 * command can run and fewer than NUMBERS_TO_UNLOCK characters are unlocked. When the ad reward
 * arrives, the count is raised, saved and shown, and the button is re-evaluated. At match end the
 * widget shows the latest letter on a win and hides it otherwise.
 */
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.MVRP.Command;
using Evdarel.Analytics.API;
using Evdarel.Ads;
using Evdarel.Data.PersistentData;
using Zenject;

namespace Evdarel.Game.Ending.HiddenMessage
{
    public sealed class HiddenMessagePresenter
    {
        public const int NUMBERS_TO_UNLOCK = 16;
        
        private readonly IPersistentDataAccess<PersistentProgressionData> _persistentData;
        private readonly HiddenMessageWidget _hiddenMessageWidget;
        private readonly Command _unlockCharactersCommand;
        
        [Inject]
        public HiddenMessagePresenter(IPersistentDataAccess<PersistentProgressionData> persistentData, IAdsCommandFactory adsFactory, GameEndingWindow gameEndingWindow)
        {
            _persistentData = persistentData.AssertNotNull();
            _hiddenMessageWidget = gameEndingWindow.HiddenMessageWidget;
            ICommand adsAsCommand = adsFactory.Create(AnalyticsEventID.MatchEnd, new AdsCallbacks {AdsReward = OnAdsWatched});
            _unlockCharactersCommand = new UnlockCharacterCommand(adsAsCommand, _persistentData);
            gameEndingWindow.WatchAdsCommand = _unlockCharactersCommand;
        }

        public void OnGameFinished(MatchResult result)
        {
            int lettersUnlocked = _persistentData.Read().CharactersUnlocked;
            // On a win with a count of 3, the widget shows the third letter in its decoding order;
            // any other result still refreshes the scrambled message.
            if (result.Result == GameResult.Win && lettersUnlocked <= NUMBERS_TO_UNLOCK)
            {
                _hiddenMessageWidget.ShowLetterUnlocked(lettersUnlocked);
            }
            else
            {
                _hiddenMessageWidget.HideUnlockMessage(lettersUnlocked);
            }
        }

        private void OnAdsWatched()
        {
            PersistentProgressionData data = _persistentData.Read();
            // Read, increment and Write keep the count persisted; 15 becomes 16, after which
            // CanExecute on the button turns false.
            data.CharactersUnlocked++;
            _persistentData.Write(data);
            _hiddenMessageWidget.ShowLetterUnlocked(data.CharactersUnlocked);
            // Without this call the button would keep its old enabled state after the limit is
            // reached.
            _unlockCharactersCommand.NotifyCanExecuteChanged();
        }

        private class UnlockCharacterCommand : Command
        {
            private readonly ICommand _command;
            private readonly IPersistentDataAccess<PersistentProgressionData> _dataAccess;
            
            public UnlockCharacterCommand(ICommand command, IPersistentDataAccess<PersistentProgressionData> dataAccess)
            {
                _command = command;
                _dataAccess = dataAccess;
            }
            
            public override bool CanExecute()
            {
                // Both conditions must hold, so the button also disables whenever the ad command
                // itself cannot run.
                return _command.CanExecute() && _dataAccess.Read().CharactersUnlocked < HiddenMessagePresenter.NUMBERS_TO_UNLOCK;
            }

            protected override void ExecuteImpl()
            {
                _command.Execute();
            }
        }
    }
}
