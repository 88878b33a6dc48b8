/*
 * Main menu newsletter form that takes an e-mail address and a WAR or PEACE faction choice. A
 * valid submission sends the address and faction through the mail submitter, then saves the
 * faction and the submitted flag in progression data, grants the mail unlocks and logs an
 * analytics event. It shows the faction popup and raises NotifyMailSubmitted, which SocialHubView
 * uses to refresh its faction display. Visibility depends on _shouldShow and on the saved flag:
 * entering the main menu shows or hides the form, and entering the game window resets _shouldShow
 * from the save. Form errors make the offending controls blink.
 */
using System;
using Ralvevik.BlindTime.Coroutines;
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.Achievements.Unlocks;
using Evdarel.Analytics;
using Evdarel.Analytics.API;
using Evdarel.Data.PersistentData;
using Evdarel.Mail;
using Evdarel.UiSystem;
using Evdarel.UiSystem.BaseTypes;
using JetBrains.Annotations;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using static Evdarel.UITools.UITweens;

namespace Evdarel.UiImplementation.Windows.MainMenu
{
    public class NewsletterMainMenu : MonoBehaviour
    {
        [SerializeField] private TMP_InputField _mailText;
        [SerializeField] private Image          _mailOutline;
        [SerializeField] private float          _blinkTime;
        [SerializeField] private AnimationCurve _blinkCurve;
        [SerializeField] private Color          _blinkColor;

        [SerializeField] private Toggle _warToggle;
        [SerializeField] private Toggle _peaceToggle;
        
        [SerializeField] private GameObject _factionSelectedPopup;
        [SerializeField] private GameObject _bombImage;
        [SerializeField] private GameObject _peaceImage;

        /// <summary>
        /// Colors captured in Start, before any blink runs, and passed back to each blink.
        /// </summary>
        private Color _togglesOriginalColor;
        private Color _textsOriginalColor;

        private ICoroutineDispatcher                                           _coroutineDispatcher;
        private IPersistentDataAccess<PersistentProgressionData>               _dataAccess;
        private UnlocksInfo                                                    _unlocksInfo;
        private IMailSubmitter                                                 _mailSubmitter;
        private AnalyticsManager                                               _analyticsManager;
        /// <summary>
        /// Set to false by Suppress and reset from the save only when the Game window finishes
        /// entering, so a suppressed form stays hidden on later main menu visits until the game has
        /// been entered once.
        /// </summary>
        private bool                                                           _shouldShow;
        private UiManager                                                      _uiManager;

        public event Action NotifyMailSubmitted; 

        [Inject]
        [UsedImplicitly]
        private void Init(
            ICoroutineDispatcher coroutineDispatcher,
            IPersistentDataAccess<PersistentProgressionData> dataAccess,
            UnlocksInfo unlocksInfo,
            IMailSubmitter mailSubmitter,
            AnalyticsManager analyticsManager,
            UiManager uiManager)
        {
            _coroutineDispatcher = coroutineDispatcher.AssertNotNull();
            _dataAccess = dataAccess.AssertNotNull();
            _unlocksInfo = unlocksInfo.AssertNotNull();
            _mailSubmitter = mailSubmitter.AssertNotNull();
            _analyticsManager = analyticsManager.AssertNotNull();
            _uiManager = uiManager.AssertNotNull();
        }

        private void Start()
        {
            // The colors must be captured before Show or any blink can run, or the original colors
            // would be lost.
            _textsOriginalColor = _mailOutline.color;
            _togglesOriginalColor = _warToggle.targetGraphic.color;
            UpdateShouldShow();
            Show();
            // Showing is tied to the main menu entering; recomputing the flag is tied to the game
            // window entering.
            _uiManager.GetWindow("MainMenu").NotifyEnterTransitionFinished += Show;
            _uiManager.GetWindow("Game").NotifyEnterTransitionFinished += UpdateShouldShow;
        }

        private void UpdateShouldShow(IUiController obj = null)
        {
            _shouldShow = !_dataAccess.Read().MailSubmitted;
        }

        private void Show(IUiController obj = null)
        {
            // A saved submission always wins over _shouldShow, so the form never shows again after
            // a successful submit.
            if (_dataAccess.Read().MailSubmitted)
            {
                _shouldShow = false;
            }
            
            gameObject.SetActive(_shouldShow);
        }

        [UsedImplicitly]
        public void TrySubmitMailAddress()
        {
            if (IsFormValid())
            {
                // IsFormValid ensures that at least one toggle is on; when the war toggle is off,
                // the choice falls back to PEACE.
                string faction = _warToggle.isOn ? "WAR" : "PEACE";
                
                _mailSubmitter.SubmitEmail(_mailText.text, string.Empty, string.Empty, faction);
             
                // Read, change, write: the other fields of the progression data are kept as read.
                var data = _dataAccess.Read();
                data.MailSubmitted = true;
                data.Faction = faction;
                _dataAccess.Write(data);
                
                _unlocksInfo.AddMailUnlocks();
                _analyticsManager.TriggerEvent(AnalyticsEventID.invoke_newsletter);
                _factionSelectedPopup.SetActive(true);
                _bombImage.SetActive(_warToggle.isOn);
                _peaceImage.SetActive(_peaceToggle.isOn);
                // Raised last, so listeners read progression data that already holds the new
                // faction.
                NotifyMailSubmitted?.Invoke();
            }
        }

        [UsedImplicitly]
        public void CloseAll()
        {
            gameObject.SetActive(false);
        }

        [UsedImplicitly]
        public void Suppress()
        {
            // Hides the form for this session; Show and UpdateShouldShow decide when it comes
            // back.
            _shouldShow = false;
            CloseAll();
        }

        private bool IsFormValid()
        {
            // The faction is checked before the address, so with no faction chosen only the
            // toggles blink and the address is left unchecked.
            if (!_peaceToggle.isOn && !_warToggle.isOn)
            {
                BlinkImage(_peaceToggle.targetGraphic, _togglesOriginalColor);
                BlinkImage(_warToggle.targetGraphic, _togglesOriginalColor);

                return false;
            }
            
            string addressFieldValue = _mailText.text;

            // An address needs more than two characters and must pass IsCorrectMail; for example
            // "a@" has length 2 and fails before that check runs.
            if (!string.IsNullOrEmpty(addressFieldValue) && addressFieldValue.Length > 2 && addressFieldValue.IsCorrectMail())
            {
                return true;
            }

            BlinkImage(_mailOutline, _textsOriginalColor);

            return false;
        }

        private void BlinkImage(Graphic image, Color originalColor)
        {
            // Runs the shared Blink tween on the coroutine dispatcher with the graphic, blink
            // time, original color, blink color and curve.
            _coroutineDispatcher.Run(Blink(image, _blinkTime, originalColor, _blinkColor, _blinkCurve));
        }

        private void OnDestroy()
        {
            // Checks for a missing manager and for windows that GetWindow returns null for, so
            // teardown order does not matter.
            if (_uiManager != null)
            {
                if (_uiManager.GetWindow("MainMenu") != null)
                {
                    _uiManager.GetWindow("MainMenu").NotifyEnterTransitionFinished -= Show;
                }
                
                if (_uiManager.GetWindow("Game") != null)
                {
                    _uiManager.GetWindow("Game").NotifyEnterTransitionFinished -= UpdateShouldShow;
                }
            }
        }
    }
}
