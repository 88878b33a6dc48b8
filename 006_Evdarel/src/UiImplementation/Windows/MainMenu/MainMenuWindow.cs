/*
 * Controller for the main menu window, which links the menu buttons to commands that other code
 * assigns. Continuing first runs the ads command if that command can execute; otherwise it zooms
 * the camera and then runs the continue command once the zoom time has passed. On each hierarchy
 * change it refreshes the continue button, the ad elements and the achievement progress text. It
 * also starts the load tutorial when this window becomes the current one, and offers cheat methods
 * that work only in development or editor builds.
 */
using System.Collections;
using System.Diagnostics;
using Ralvevik.BlindTime.Coroutines;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.MVRP.Command;
using Evdarel.Achievements;
using Evdarel.MelbeLor;
using Evdarel.Data.PersistentData;
using Evdarel.Tutorial;
using Evdarel.UITools.UICommands;
using Evdarel.UiSystem.BaseTypes;
using Evdarel.UiSystem.Window;
using I2.Loc;
using JetBrains.Annotations;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Evdarel.UiImplementation.Windows.MainMenu
{
    public class MainMenuWindow : WindowController
    {
        [SerializeField]
        private GameObject _cheatsHolder = null;
        [SerializeField]
        private CommandButton _startGameButton = null;
        [SerializeField]
        private Button _continueButton = null;
        [SerializeField]
        private TutorialWindowProperties _tutorialProperties = null;
        
        [SerializeField] private float _zoomTime;
        [SerializeField] private float _zoomDistance;
        [SerializeField] private LocalizedString _unlockString;
        [SerializeField] private TMP_Text _unlockText;
        [SerializeField] private GameObject[] _adsScaffolding;
        
        [SerializeField]
        private TMP_InputField _fakeSaveInput;

        private ICoroutineDispatcher _coroutineDispatcher = null;
        private ITutorialTrigger _tutorialTrigger = null;
        private IAchievementsListProvider _achievementsProvider = null;
        private ICommand _watchAdsCommand;

        /// <summary>
        /// Write-only; the command is handed straight to the start button, so the button runs it
        /// and this class keeps no reference.
        /// </summary>
        public ICommand StartGameCommand
        {
            set
            {
                _startGameButton.Init(value);
            }
        }
        public ICommand ContinueGameCommand { get; set; }
        public ICommand CheatUnlockAllCommand { get; set; }
        public ICommand CheatResetProgressCommand { get; set; }
        public ICommand<string> CheatFakeSaveGame { get; set; }

        /// <summary>
        /// The setter moves the CanExecuteChanged handler from the old command to the new one, so
        /// replacing or clearing the command leaves no stale subscription.
        /// </summary>
        public ICommand WatchAdsCommand
        {
            get { return _watchAdsCommand; }
            set
            {
                if (_watchAdsCommand != null)
                    _watchAdsCommand.CanExecuteChanged -= OnCanWatchAdsChanged;
                
                _watchAdsCommand = value;
                if (_watchAdsCommand != null)
                    _watchAdsCommand.CanExecuteChanged += OnCanWatchAdsChanged;
            }
        }

        public MelbeLor.ICameraController CameraController { get; set; }

        /// <summary>
        /// Zenject calls this on injection; the WindowChanged subscription made here is removed in
        /// OnDestroyImpl.
        /// </summary>
        [Inject]
        [UsedImplicitly]
        private void Construct(
            IPersistentDataAccess<PersistentGameSave> persistenceLayer,
            ICoroutineDispatcher coroutineDispatcher,
            ITutorialTrigger tutorialTrigger, 
            IAchievementsListProvider achievementsProvider)
        {
            _tutorialTrigger = tutorialTrigger.AssertNotNull();
            _continueButton.onClick.AddListener(OnContinueClicked);
            _coroutineDispatcher = coroutineDispatcher.AssertNotNull();
            _achievementsProvider = achievementsProvider.AssertNotNull();
            UiManager.WindowChanged += TriggerTutorialSequence;
        }

        /// <summary>
        /// Because of ConditionalAttribute, calls to this method take effect only in builds that
        /// define one of these symbols; the same holds for the two cheat methods below.
        /// </summary>
        [Conditional("DEVELOPMENT_BUILD")]
        [Conditional("BF_DEVELOPMENT")]
        [Conditional("UNITY_EDITOR")]
        public void UnlockAll()
        {
            CheatUnlockAllCommand?.Execute();
        }

        [Conditional("DEVELOPMENT_BUILD")]
        [Conditional("BF_DEVELOPMENT")]
        [Conditional("UNITY_EDITOR")]
        public void ResetProgress()
        {
            CheatResetProgressCommand?.Execute();
        }

        [Conditional("DEVELOPMENT_BUILD")]
        [Conditional("BF_DEVELOPMENT")]
        [Conditional("UNITY_EDITOR")]
        public void CheatGameSave()
        {
            // Passes the raw text of the debug input field, unchecked, to the fake-save command.
            CheatFakeSaveGame?.Execute(_fakeSaveInput.text);
        }

        protected override void OnHierarchyChanged()
        {
            base.OnHierarchyChanged();
            // Shows the continue button only while the continue command reports that it can
            // execute.
            _continueButton.gameObject.SetActive(ContinueGameCommand.CanExecute());
            // Calls the ads handler directly with the current command, so the ad elements are
            // correct even when no CanExecuteChanged event has fired.
            OnCanWatchAdsChanged(WatchAdsCommand);
            // Converts the 0..1 progress to a rounded percentage; for example 0.426 becomes 42.6
            // and rounds to 43.
            var progressString = Mathf.RoundToInt(_achievementsProvider.AchievementsProgress * 100f);
            var progressText = progressString.ToString();

            // The localized text is used as a format string, and the percentage goes into its {0}
            // placeholder.
            _unlockText.text = string.Format(_unlockString.ToString(), progressText);
        }

        private void TriggerTutorialSequence(IUiController controller)
        {
            // Reacts only when this window becomes the current one and a saved game can be
            // continued.
            if (controller != null && controller.Id == Id && ContinueGameCommand.CanExecute())
                _tutorialTrigger.TriggerTutorialSequence(TutorialStepId.Load);
        }

        private void OnContinueClicked()
        {
            // While an ad can be shown, clicking runs the ads command in place of continuing the
            // game.
            if (WatchAdsCommand.CanExecute())
            {
                WatchAdsCommand.Execute();
                return;
            }

            ContinueGame();
        }

        public void ContinueGame()
        {
            _coroutineDispatcher.Run(ZoomCameraAndContinue());
        }

        private IEnumerator ZoomCameraAndContinue()
        {
            // Starts the zoom, then waits the same number of seconds (scaled time) before
            // continuing, so the game starts after the zoom has had its full duration.
            CameraController.Zoom(_zoomDistance, _zoomTime);
            yield return new WaitForSeconds(_zoomTime);
            ContinueGameCommand?.Execute();
        }

        private void OnCanWatchAdsChanged(ICommand sender)
        {
            // Ad elements appear only when an ad is available and there is also a game to
            // continue.
            var shouldShowAds = sender.CanExecute() && ContinueGameCommand.CanExecute();

            for (int i = 0; i < _adsScaffolding.Length; i++)
            {
                _adsScaffolding[i].SetActive(shouldShowAds);
            }
        }

        private void Start()
        {
            // Cheat controls always start hidden.
            _cheatsHolder.SetActive(false);
        }

        public void ShowKeyRebind()
        {
            // Windows are opened by their string id, so these ids have to match the window ids
            // that UiManager knows.
            UiManager.OpenWindow("KeyRebind");
        }

        public void ShowNewsletter()
        {
            UiManager.OpenWindow("Newsletter");
        }
        
        [UsedImplicitly]
        public void ShowTutorial()
        {
            UiManager.OpenWindow("Tutorial", _tutorialProperties);
        }

        public void CloseGame()
        {
            UnityEngine.Application.Quit();
        }

        protected override void OnDestroyImpl()
        {
            // Removes the WindowChanged handler so the UI manager keeps no reference to a
            // destroyed window.
            UiManager.WindowChanged -= TriggerTutorialSequence;
        }
    }
}
