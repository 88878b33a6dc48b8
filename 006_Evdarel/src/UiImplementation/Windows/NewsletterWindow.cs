/*
 * Runs a newsletter sign-up form where the player enters a name, a surname and a mail address and
 * picks the war or peace faction. TrySubmitMailAddress checks the form first and sends nothing if
 * a check fails. It then submits the address, saves the faction and the submitted flag in
 * persistent progression data, adds the mail unlocks, closes the window and raises an analytics
 * event. A failed check blinks the offending field through the injected coroutine dispatcher.
 */
using System;
using Ralvevik.BlindTime.Coroutines;
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.Achievements.Unlocks;
using Evdarel.Analytics;
using Evdarel.Analytics.API;
using Evdarel.Data.PersistentData;
using Evdarel.Mail;
using Evdarel.UITools;
using Evdarel.UiSystem.Window;
using JetBrains.Annotations;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Evdarel.UiImplementation.Windows
{
    public class NewsletterWindow: WindowController
    {
        [SerializeField]
        private TMP_InputField _nameText;
        [SerializeField]
        private TMP_InputField _surnameText;
        [SerializeField]
        private TMP_InputField _mailText;
        [SerializeField]
        private Image _nameOutline;
        [SerializeField]
        private Image _surnameOutline;
        [SerializeField]
        private Image _mailOutline;
        [SerializeField]
        private float _blinkTime;
        [SerializeField]
        private AnimationCurve _blinkCurve;
        [SerializeField]
        private Color _blinkColor;
        [SerializeField]
        private Toggle _warToggle;
        [SerializeField]
        private Toggle _peaceToggle;

        /// <summary>
        /// Captured in AwakeImpl from the name outline, so the surname and mail outlines also blink
        /// back to the name outline's color.
        /// </summary>
        private Color _textsOriginalColor;
        private Color _togglesOriginalColor;

        private ICoroutineDispatcher _coroutineDispatcher;
        private IPersistentDataAccess<PersistentProgressionData> _dataAccess;
        private UnlocksInfo _unlocksInfo;
        private IMailSubmitter _mailSubmitter;
        private AnalyticsManager _analyticsManager;

        [Inject]
        [UsedImplicitly]
        private void Init(ICoroutineDispatcher coroutineDispatcher, IPersistentDataAccess<PersistentProgressionData> dataAccess, UnlocksInfo unlocksInfo, IMailSubmitter mailSubmitter, AnalyticsManager analyticsManager)
        {
            _coroutineDispatcher = coroutineDispatcher.AssertNotNull();
            _dataAccess = dataAccess.AssertNotNull();
            _unlocksInfo = unlocksInfo.AssertNotNull();
            _mailSubmitter = mailSubmitter.AssertNotNull();
            _analyticsManager = analyticsManager.AssertNotNull();
        }

        protected override void AwakeImpl()
        {
            base.AwakeImpl();
            _textsOriginalColor = _nameOutline.color;
            _togglesOriginalColor = _warToggle.targetGraphic.color;
        }

        [UsedImplicitly]
        public void Back()
        {
            Close();
        }

        [UsedImplicitly]
        public void TrySubmitMailAddress()
        {
            if (IsFormValid())
            {
                // Validation ensures at least one toggle is on, so this picks war when war is on
                // and peace otherwise.
                var faction = _warToggle.isOn ? "WAR" : "PEACE";
                // Only the mail is trimmed; the name and surname are sent as typed.
                _mailSubmitter.SubmitEmail(_mailText.text.Trim(), _nameText.text, _surnameText.text, faction);
                // The whole progression record is read, two fields are changed, and the record is
                // written back.
                var persistentData = _dataAccess.Read();
                persistentData.MailSubmitted = true;
                persistentData.Faction = faction;
                _dataAccess.Write(persistentData);
                _unlocksInfo.AddMailUnlocks();
                Close();
                _analyticsManager.TriggerEvent(AnalyticsEventID.NewsletterSubscribed);
            }
        }

        private bool IsFormValid()
        {
            // Checks run as name, surname, faction, then mail, and stop at the first failure, so
            // one field (or the pair of toggles) blinks per attempt.
            if(string.IsNullOrEmpty(_nameText.text))
            {
                BlinkImage(_nameOutline, _textsOriginalColor);
                return false;
            }
            if(string.IsNullOrEmpty(_surnameText.text))
            {
                BlinkImage(_surnameOutline, _textsOriginalColor);
                return false;
            }
            if (!_peaceToggle.isOn && !_warToggle.isOn)
            {
                BlinkImage(_peaceToggle.targetGraphic, _togglesOriginalColor);
                BlinkImage(_warToggle.targetGraphic, _togglesOriginalColor);
                return false;
            }

            string mail = _mailText.text;
            if (!string.IsNullOrEmpty(mail) && mail.Length > 2)
            {
                string[] atSplit = mail.Split(new char[]{'@'});
                if (atSplit.Length > 1 && atSplit[atSplit.Length - 1].Contains("."))
                {
                    return true;
                }
            }
            BlinkImage(_mailOutline, _textsOriginalColor);
            return false;
        }

        /// <summary>
        /// Hands the blink coroutine to the dispatcher and returns at once, so validation does not
        /// wait for it.
        /// </summary>
        private void BlinkImage(Graphic image, Color originalColor)
        {
            _coroutineDispatcher.Run(UITweens.Blink(image, _blinkTime, originalColor, _blinkColor, _blinkCurve));
        }
    }
}
