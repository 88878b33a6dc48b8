/*
 * Edits and stores player settings: music and master volume, zoom sensitivity, language,
 * analytics, fullscreen, vsync, quality level and screen resolution. Each control writes its value
 * to the injected options container and applies it to the matching system: the volume controller,
 * analytics manager, QualitySettings, Screen or LocalizationManager. It then updates the label in
 * whichever reference set, mobile or PC, AwakeImpl picked for the platform. Resolution changes go
 * through ResolutionConfirmation and are saved only when confirmed. While the window is shown, it
 * is subscribed to the loop manager so the fullscreen label refreshes on every update.
 */
namespace Evdarel.Options
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using Audio;
    using Ralvevik.BlindUtilities.DebugUtilities;
    using Ralvevik.BlindUtilities.Science;
    using Ralvevik.BlindTime.Update.Listeners;
    using Ralvevik.BlindTime.Update.Managers;
    using Data.PersistentData;
    using Data.ScriptableData;
    using I2.Loc;
    using UiSystem.BaseTypes;
    using UiSystem.Window;
    using Utilities;
    using Analytics;
    using Ralvevik.BlindTime.Coroutines;
    using JetBrains.Annotations;
    using TMPro; 
    using UnityEngine;
    using Zenject;

    public class OptionsWindow : WindowController, IUpdateable
    {
        [SerializeField] private OptionsWindowReferences _mobileReferences;
        [SerializeField] private OptionsWindowReferences _pcReferences;

        [SerializeField] private QualityLevelMapping[] _qualityMapping;
        [SerializeField] private ResolutionConfirmation _resolutionConfirmation;
        [SerializeField] private GameObject _setResolutionButton;
        [SerializeField] private TMP_Text _versionText;
        [SerializeField] private VersionInfo _versionInfo;
        [SerializeField] private LocalizedString _disabledTerm;
        [SerializeField] private LocalizedString _enabledTerm;
        /// <summary>
        /// Number of steps on each bar. It also sets the size of each volume and zoom step in
        /// AwakeImpl.
        /// </summary>
        [SerializeField] private int _barElementsCount;
        /// <summary>
        /// Minimum (x) and maximum (y) zoom sensitivity. Zoom changes are clamped into this range.
        /// </summary>
        [SerializeField] private Vector2 _zoomSensitivityRange;
        /// <summary>
        /// Inclusive bounds for the vsync count. The vsync and quality modifiers clamp into these
        /// ranges.
        /// </summary>
        [SerializeField] private Vector2Int _vsyncRange;
        [SerializeField] private Vector2Int _qualityRange;

        private IOptionsContainer _optionsContainer;
        private IVolumeController _volumeController;
        private ICoroutineDispatcher _coroutineDispatcher;
        private AnalyticsManager _analyticsManager;

        private float _musicVolume;
        private float _masterVolume;
        /// <summary>
        /// Fraction of a full bar per press. With 10 bar elements it is 0.1, so a volume of 0.95
        /// raised once clamps to 1.
        /// </summary>
        private float _changeStep;
        private float _zoomSensitivity;

        /// <summary>
        /// Index into _allLanguages of the active language. It stays 0 if the current code is not
        /// in the list.
        /// </summary>
        private int _usedLanguageId;
        private List<string> _allLanguages;

        /// <summary>
        /// Reference set chosen for this platform. Every label update goes through it.
        /// </summary>
        private OptionsWindowReferences _usedReferences;

        private ResolutionManager _resolutionManager;
        private ILoopManager _loopManager;
        private Resolution _selectedResolution;

        public int UpdatePriority => 0;

        [Inject]
        private void Init(IVolumeController volumeController, ICoroutineDispatcher dispatcher, IOptionsContainer optionsContainer, AnalyticsManager analyticsManager, ResolutionManager resolutionManager, ILoopManager loopManager)
        {
            _volumeController = volumeController.AssertNotNull(nameof(volumeController));
            _coroutineDispatcher = dispatcher.AssertNotNull(nameof(dispatcher));
            _optionsContainer = optionsContainer.AssertNotNull(nameof(optionsContainer));
            _analyticsManager = analyticsManager.AssertNotNull(nameof(analyticsManager));
            _resolutionManager = resolutionManager.AssertNotNull(nameof(resolutionManager));
            _loopManager = loopManager.AssertNotNull(nameof(loopManager));
        }

        protected override void AwakeImpl()
        {
            base.AwakeImpl();
            
            NotifyEnterTransitionFinished += OnEnter;

            _usedReferences = _pcReferences;
            
            // Android and iPhone use the mobile set, and every other platform uses the PC set. The
            // root objects of the unused set are destroyed.
            switch (UnityEngine.Application.platform)
            {
                case RuntimePlatform.Android:
                case RuntimePlatform.IPhonePlayer:
                    _usedReferences = _mobileReferences;
                    _pcReferences.Destroy();
                    break;
                default:
                    _mobileReferences.Destroy();
                    break;
            }

            _usedReferences.SetActive(true);
            
            _allLanguages = LocalizationManager.GetAllLanguagesCode();

            for (var i = 0; i < _allLanguages.Count; i++)
            {
                if (_allLanguages[i] == LocalizationManager.CurrentLanguageCode)
                {
                    _usedLanguageId = i;
                    break;
                }
            }
            
            _changeStep = 1f / _barElementsCount;
            
            _musicVolume = _optionsContainer.MusicVolume;
            _masterVolume = _optionsContainer.MasterVolume;

            // One frame after Awake, through the dispatcher, the loaded volumes and zoom are
            // written back to the container and the volumes are pushed to the volume controller.
            _coroutineDispatcher.Run(SetBarsAfterOneFrame());
            
            _zoomSensitivity = _optionsContainer.ZoomLevel;

            // The zoom bar receives the sensitivity passed through Map01 with the range ends. The
            // volume bars take their stored 0..1 values directly.
            _usedReferences.ZoomBar.Setup(_zoomSensitivity.Map01(_zoomSensitivityRange.x, _zoomSensitivityRange.y), DecreaseZoom, IncreaseZoom, _barElementsCount);
            _usedReferences.MusicBar.Setup(_musicVolume, DecreaseMusicVolume, IncreaseMusicVolume, _barElementsCount);
            _usedReferences.MasterBar.Setup(_masterVolume, DecreaseMasterVolume, IncreaseMasterVolume, _barElementsCount);
            
            SetAnalytics();
            // A change of zero reapplies the stored vsync, clamped into range, to QualitySettings
            // and its label. For example, a stored 3 with range (0, 1) becomes 1 and is saved
            // back.
            ModifyVSync(0);

            // A false flag means a resolution was applied but never confirmed or rejected. In that
            // case the last saved size is restored before the current resolution is read.
            if (!_optionsContainer.FinishedSettingResolution)
            {
                RestoreSavedResolution();
            }

            _selectedResolution = _resolutionManager.GetCurrentResolution();
            UpdateResolutionText();
            
            // Subscribed here and removed in OnDestroyImpl, so that language switches rewrite the
            // on/off and quality labels.
            LocalizationManager.OnLocalizeEvent += UpdateLocalization;

            _versionText.text = _versionInfo.InfoString;
        }

        protected override void OnDestroyImpl()
        {
            LocalizationManager.OnLocalizeEvent -= UpdateLocalization;
        }

        private void UpdateLocalization()
        {
            // Each call reapplies the current value with no change, only so its label is rewritten
            // in the new language.
            SwitchFullscreen(Screen.fullScreen);
            ModifyVSync(0);
            ModifyQualityLevel(0);
            UpdateAnalyticsStatusLocalization();
        }

        private IEnumerator SetBarsAfterOneFrame()
        {
            yield return null;

            SetMasterVolume();
            SetMusicVolume();
            SetZoom();
        }

        private void IncreaseMusicVolume()
        {
            // Volume stays within 0..1. For example, 0.05 lowered by a step of 0.1 gives 0.
            _musicVolume = Mathf.Clamp01(_musicVolume + _changeStep);
            SetMusicVolume();
        }

        private void DecreaseMusicVolume()
        {
            _musicVolume = Mathf.Clamp01(_musicVolume - _changeStep);
            SetMusicVolume();
        }

        private void SetMusicVolume()
        {
            _optionsContainer.MusicVolume = _musicVolume;
            _volumeController.MusicVolume = _musicVolume;
        }

        private void IncreaseMasterVolume()
        {
            _masterVolume = Mathf.Clamp01(_masterVolume + _changeStep);
            SetMasterVolume();
        }

        private void DecreaseMasterVolume()
        {
            _masterVolume = Mathf.Clamp01(_masterVolume - _changeStep);
            SetMasterVolume();
        }

        private void SetMasterVolume()
        {
            _optionsContainer.MasterVolume = _masterVolume;
            _volumeController.MasterVolume = _masterVolume;
        }

        [UsedImplicitly]
        public void NextLanguage()
        {
            var languageCount = LocalizationManager.GetAllLanguages().Count;
            _usedLanguageId = (_usedLanguageId + 1).Mod(languageCount);
            SetLanguage();
        }

        [UsedImplicitly]
        public void PreviousLanguage()
        {
            var languageCount = LocalizationManager.GetAllLanguages().Count;
            _usedLanguageId = (_usedLanguageId - 1).Mod(languageCount);
            SetLanguage();
        }

        private void SetLanguage()
        {
            var language = _allLanguages[_usedLanguageId];
            
            // Only codes that I2 recognizes are applied. Otherwise the index still moves, but the
            // active language stays the same and an error is logged.
            if (I2LocExtensions.HasLanguageCode(language))
            {
                LocalizationManager.CurrentLanguageCode = language;
            }
            else
            {
                Debug.LogError($"language is in options registry but not recognized by i2loc! language: {language}");
            }
        }

        private void IncreaseZoom()
        {
            // The step is one bar element scaled to the zoom range. The result is
            // clamped to the zoom range.
            _zoomSensitivity = Mathf.Clamp(_zoomSensitivity + _changeStep * (_zoomSensitivityRange.y - _zoomSensitivityRange.x), _zoomSensitivityRange.x, _zoomSensitivityRange.y);
            SetZoom();
        }
        
        private void DecreaseZoom()
        {
            _zoomSensitivity = Mathf.Clamp(_zoomSensitivity - _changeStep * (_zoomSensitivityRange.y - _zoomSensitivityRange.x), _zoomSensitivityRange.x, _zoomSensitivityRange.y);
            SetZoom();
        }

        private void SetZoom()
        {
            _optionsContainer.ZoomLevel = _zoomSensitivity;
        }

        [UsedImplicitly]
        public void ToggleAnalytics()
        {
            // The stored flag is flipped first. SetAnalytics then applies it to the analytics
            // manager and updates the label.
            _optionsContainer.AnalyticsActive = !_optionsContainer.AnalyticsActive;
            SetAnalytics();
        }

        private void SetAnalytics()
        {
            UpdateAnalyticsStatusLocalization();
            _analyticsManager.SetAnalyticsActive(_optionsContainer.AnalyticsActive);
        }

        private void UpdateAnalyticsStatusLocalization()
        {
            if (_usedReferences.AnalyticsText != null)
            {
                _usedReferences.AnalyticsText.text = _optionsContainer.AnalyticsActive ? _enabledTerm.ToString() : _disabledTerm.ToString();
            }
        }

        [UsedImplicitly]
        public void SwitchFullscreen(bool isOn)
        {
            // Unity applies a fullscreen switch when the frame ends, so the text written here may
            // still show the old state. OnUpdate corrects it on the following updates.
            Screen.fullScreen = isOn;
            UpdateFullscreenText();
        }

        private void UpdateFullscreenText()
        {
            if (_usedReferences.FullscreenText != null)
            {
                _usedReferences.FullscreenText.text = Screen.fullScreen ? _enabledTerm : _disabledTerm;
            }
        }

        [UsedImplicitly]
        public void ModifyVSync(int modification)
        {
            // The change is added to the stored count, not to QualitySettings, so the saved value
            // is what the adjustment starts from.
            var modified = Mathf.Clamp(_optionsContainer.VSync + modification, _vsyncRange.x, _vsyncRange.y);
            QualitySettings.vSyncCount = modified;
            _optionsContainer.VSync = modified;
            
            if (_usedReferences.VsyncText != null)
            {
                _usedReferences.VsyncText.text = modified > 0 ? _enabledTerm : _disabledTerm;
            }
        }
        
        [UsedImplicitly]
        public void ModifyQualityLevel(int change)
        {
            // Clamped into _qualityRange. For example, level 0 with a change of -1 and range (0,
            // 5) stays 0.
            var quality = Mathf.Clamp(QualitySettings.GetQualityLevel() + change, _qualityRange.x, _qualityRange.y);
            QualitySettings.SetQualityLevel(quality);
            
            if (_usedReferences.QualityText != null)
            {
                // First throws if no mapping has this level, so _qualityMapping needs an entry for
                // every level in the range.
                _usedReferences.QualityText.text = _qualityMapping.First(a => a.Level == quality).Text;
            }

            // Setting a quality level also applies that level's own vSyncCount, so the saved vsync
            // is applied again afterwards.
            ModifyVSync(0);
        }

        [UsedImplicitly]
        public void ModifyResolution(int change)
        {
            // Moves one step per call: any positive change goes to the next listed resolution, any
            // negative change to the previous one, and zero keeps the same entry.
            _selectedResolution = _resolutionManager.GetResolutionInDistance(_selectedResolution, Mathf.Clamp(change, -1, 1));
            
            // The apply button is shown only while the selection differs from the resolution in
            // use.
            _setResolutionButton.SetActive(!_resolutionManager.IsResolutionCurrent(_selectedResolution));

            UpdateResolutionText();
        }

        [UsedImplicitly]
        public void SetSelectedResolution()
        {
            // Cleared before applying so that, if the change is never confirmed or rejected, the
            // next AwakeImpl restores the saved size.
            _optionsContainer.FinishedSettingResolution = false;
            
            _resolutionManager.SetResolution(_selectedResolution);
            
            // OK saves the resolution that results. Deny or timeout restores the saved one.
            _resolutionConfirmation.Show(SaveCurrentResolution, RestoreSavedResolution);
        }

        private void SaveCurrentResolution()
        {
            // Saves the resolution actually in use, read back from the manager, rather than the
            // one that was requested.
            var resolution = _resolutionManager.GetCurrentResolution();
            _optionsContainer.ScreenHeight = resolution.height;
            _optionsContainer.ScreenWidth = resolution.width;

            _optionsContainer.FinishedSettingResolution = true;
                
            _selectedResolution = resolution;
            
            _setResolutionButton.SetActive(false);

            UpdateResolutionText();
        }

        private void RestoreSavedResolution()
        {
            // The flag is set first to mark any pending change as resolved. Then the stored width
            // and height are applied.
            _optionsContainer.FinishedSettingResolution = true;
            
            _selectedResolution = new Resolution
            {
                width = _optionsContainer.ScreenWidth,
                height = _optionsContainer.ScreenHeight
            };
            
            _resolutionManager.SetResolution(_selectedResolution);
            
            _setResolutionButton.SetActive(false);

            UpdateResolutionText();
        }

        private void UpdateResolutionText()
        {
            if (_usedReferences.ResolutionText != null)
            {
                _usedReferences.ResolutionText.text = $"{_selectedResolution.width}*{_selectedResolution.height}";
            }
        }

        /// <summary>
        /// Runs on each loop update while the window is subscribed, that is, from OnEnter until
        /// OnHide.
        /// </summary>
        public void OnUpdate(float deltaTime)
        {
            UpdateFullscreenText();
        }

        private void OnEnter(IUiController controller)
        {
            // Subscribed only once the enter transition finishes. OnHide unsubscribes.
            _loopManager.Subscribe(this);
        }

        protected override void OnHide()
        {
            base.OnHide();
            _loopManager.Unsubscribe(this);
        }

        /// <summary>
        /// These methods toggle the root objects of both reference sets. They do not change which
        /// set the labels are written to.
        /// </summary>
        public void EnableMobileUi()
        {
            _pcReferences.SetActive(false);
            _mobileReferences.SetActive(true);
        }

        public void EnablePCUi()
        {
            _pcReferences.SetActive(true);
            _mobileReferences.SetActive(false);
        }

        public void EnableAllUi()
        {
            _pcReferences.SetActive(true);
            _mobileReferences.SetActive(true);
        }
    }
}
