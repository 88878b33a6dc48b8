/*
 * View for the end-of-game screen. GameEndingPresenter pushes statistics through the Set methods,
 * each of which writes a text and, for the three bar statistics, also a fill image. When
 * properties are assigned, the result text and hardcore marker follow the match result. The menu
 * and restart buttons call the parameterless UI methods, which run commands assigned from outside,
 * and the ads button is set up with its command whenever WatchAdsCommand is assigned.
 */
using System;
using Evdarel.Game.Ending.HiddenMessage;
using Evdarel.Localization;
using Evdarel.UiImplementation.Widgets;
using Evdarel.UiSystem.BaseTypes;
using Evdarel.UiSystem.Window;
using UnityEngine;
using UnityEngine.UI;
using Ralvevik.MVRP.Command;
using Evdarel.UITools.UICommands;
using I2.Loc;
using JetBrains.Annotations;
using TMPro;
using static Ralvevik.BlindUtilities.DebugUtilities.BlindAssertions;

namespace Evdarel.Game.Ending
{
    public class GameEndingWindow : WindowController<GameEndingProperties>
    {
        [SerializeField]
        private Image _countryIcon;
        
        [SerializeField]
        private TMP_Text _superpower;

        [SerializeField]
        private TMP_Text _enemyCount;
        
        [SerializeField]
        private TMP_Text _resultText;
        
        [SerializeField]
        private TextSliderPair _nationsDestroyed;

        [SerializeField]
        private TextSliderPair _casualties;

        [SerializeField]
        private TextSliderPair _megatonsUsed;

        [SerializeField]
        private TMP_Text _timePlayedText;

        [SerializeField]
        private TMP_Text _unlockText;

        [SerializeField]
        private GameObject _hardcoreGameObject;

        [SerializeField]
        private LocalizedString _unlockedString;

        [SerializeField]
        private HiddenMessageWidget _hiddenMessageWidget;
        
        [SerializeField]
        private LocalizedString _winText;

        [SerializeField]
        private LocalizedString _loseText;

        [SerializeField]
        private CommandButton _watchAdsButton;

        [SerializeField]
        private AnnouncementView _announcementView;
        
        [SerializeField]
        private GameObject _menuParent;
        
        [SerializeField]
        private Image _whiteoutImage;

        /// <summary>
        /// Only settable from outside; must be assigned before the matching button is pressed.
        /// </summary>
        public ICommand RestartCommand { private get; set; }
        public ICommand ExitCommand { private get; set; }

        /// <summary>
        /// Setter only; each assignment initialises the button again with the new command.
        /// </summary>
        public ICommand WatchAdsCommand
        {
            set => _watchAdsButton.Init(value);
        }
        
        public HiddenMessageWidget HiddenMessageWidget => _hiddenMessageWidget;

        public AnnouncementView AnnouncementView => _announcementView;

        public GameObject MenuParent => _menuParent;

        public Image WhiteoutImage => _whiteoutImage;
        
        [UsedImplicitly]
        public void GoToMainMenu()
        {
            ExitCommand.Execute();
        }

        [UsedImplicitly]
        public void RestartGame()
        {
            // The window closes before the restart command runs.
            Close();
            RestartCommand.Execute();
        }

        protected override void OnPropertiesSet()
        {
            base.OnPropertiesSet();
            // Any result other than Win shows the lose text; the LocalizedString fields become
            // strings on assignment.
            _resultText.text = Properties.MatchResult.Result == GameResult.Win ? _winText : _loseText;
            _hardcoreGameObject.SetActive(Properties.MatchResult.IsHardcore);
        }

        public void SetNationsDestroyed(int count, float percentage)
        {
            _nationsDestroyed.SetValue(count, percentage);
        }

        public void SetCasualties(int count, float percentage)
        {
            // The count is shown in millions, rounded to the nearest: 2,600,000 becomes 3 and
            // 400,000 becomes 0. The percentage is passed through unchanged.
            _casualties.SetValue(Mathf.RoundToInt(count / 1000000f), percentage);
        }

        public void SetMegatons(int count, float percentage)
        {
            _megatonsUsed.SetValue(count, percentage);
        }

        public void SetTimePlayed(float seconds)
        {
            var time = TimeSpan.FromSeconds(seconds);
            // Only the hours, minutes and seconds parts are formatted: 3725 seconds shows
            // 01:02:05, and whole days do not add to the hours.
            _timePlayedText.text = time.ToString(@"hh\:mm\:ss");
        }

        public void SetUnlockPercentage(float percentage)
        {
            // A fraction from 0 to 1 becomes a whole percent inserted into the localised format:
            // 0.456 gives "46".
            _unlockText.text = string.Format(_unlockedString, Mathf.RoundToInt(percentage * 100).ToString());
        }

        public void SetSessionConfigData(string superpower, Sprite icon, int enemies)
        {
            _countryIcon.sprite = icon;
            // The superpower name is used as a localisation key.
            _superpower.text = superpower.Localized();
            _enemyCount.text = enemies.ToString();
        }

        /// <summary>
        /// Pairs a number label with a fill image so that each bar statistic sets both at once; it
        /// is serializable so its references can be filled in the inspector.
        /// </summary>
        [Serializable]
        private class TextSliderPair
        {
            [SerializeField]
            private TMP_Text _text;

            [SerializeField]
            private Image _fillImage;

            public void SetValue(int count, float percentage)
            {
                _text.text = count.ToString();
                // The percentage goes straight into the fill amount, so callers pass a fraction,
                // not a value from 0 to 100.
                _fillImage.fillAmount = percentage;
            }
        }
    }
}
