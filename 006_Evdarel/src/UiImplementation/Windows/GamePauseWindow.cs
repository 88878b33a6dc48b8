/*
 * Pause menu window that sends restart and exit through a shared "Confirmation" group and forwards
 * unpause to a command. The confirmation texts and callbacks are built once in AwakeImpl and
 * passed as properties each time the group is shown. Cancelling either confirmation hides all
 * groups. The three command properties must be assigned before the buttons are used.
 */
using Ralvevik.MVRP.Command;
using Evdarel.Analytics;
using Evdarel.Analytics.API;
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.UiImplementation.Groups;
using Evdarel.UiSystem.Window;
using JetBrains.Annotations;
using Zenject;

namespace Evdarel.UiImplementation.Windows
{
    public class GamePauseWindow : WindowController
    {
        public ICommand UnpauseGameCommand { private get; set; }
        public ICommand RestartCommand { private get; set; }
        public ICommand ExitCommand { private get; set; }
        
        private ConfirmationProperties _restartProperties;
        private ConfirmationProperties _exitProperties;
        
        private AnalyticsManager _analyticsManager;
        
        
        [Inject, UsedImplicitly]
        private void Init(AnalyticsManager analyticsManager)
        {
            _analyticsManager = analyticsManager.AssertNotNull(nameof(Init));
        }
        
        protected override void AwakeImpl()
        {
            base.AwakeImpl();

            _restartProperties = new ConfirmationProperties(
                "Tabellenblatt1/08_TM_Restart",
                "Tabellenblatt1/08_TM_Yes",
                "Tabellenblatt1/08_TM_No",
                () =>
                {
                    // A confirmed restart closes the pause window, unpauses, and then restarts, in
                    // that order.
                    UiManager.CloseCurrentWindow();
                    UnpauseGameCommand.Execute();
                    RestartCommand.Execute();
                },
                () => { UiManager.HideAllGroups(); });
            
            _exitProperties = new ConfirmationProperties(
                "Tabellenblatt1/08_TM_Quit",
                "Tabellenblatt1/08_TM_Yes",
                "Tabellenblatt1/08_TM_No",
                () =>
                {
                    // Exit only unpauses and exits; the pause window is not closed here.
                    UnpauseGameCommand.Execute();
                    ExitCommand.Execute();
                },
                () => { UiManager.HideAllGroups(); });
        }

        protected override void OnHide()
        {
            base.OnHide();
            
            // Hiding the pause window also removes an open confirmation, so it does not stay on
            // screen without its window.
            if (UiManager.IsGroupOpen("Confirmation"))
            {
                UiManager.HideGroup("Confirmation");
            }
        }
        
        [UsedImplicitly]
        public void OpenRestartConfirmation()
        {
            UiManager.ShowGroup("Confirmation", _restartProperties);
        }
        
        [UsedImplicitly]
        public void OpenExitConfirmation()
        {
            UiManager.ShowGroup("Confirmation", _exitProperties);
        }
        
        [UsedImplicitly]
        public void ShowKeyRebind()
        {
            UiManager.OpenWindow("KeyRebind");
        }
        
        [UsedImplicitly]
        public void Unpause()
        {
            // The resume analytics event is sent before the command runs. It is sent only from
            // this button, not when a confirmed restart or exit unpauses.
            _analyticsManager.TriggerEvent(AnalyticsEventID.ResumeGame);
            UnpauseGameCommand.Execute();
        }
    }
}
