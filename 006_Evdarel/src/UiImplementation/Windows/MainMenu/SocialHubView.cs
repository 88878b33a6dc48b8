/*
 * Drives the main menu social hub scroll view and its faction display. Public methods that UI
 * events call scroll smoothly to the top or to the hub through coroutines. Each frame in OnUpdate,
 * the view snaps onto any snap target it is near. The latest scroll coroutine id is kept in
 * _routineId, so each new scroll, a drag or leaving the menu stops the previous one. Update
 * subscription is switched off during drags, snap animations and while the menu is closed. The
 * faction holders follow the saved faction and refresh on menu entry and after a newsletter
 * submission.
 */
using System;
using Ralvevik.BlindTime.Coroutines;
using Ralvevik.BlindTime.Update.Listeners;
using Ralvevik.BlindTime.Update.Managers;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.BlindUtilities.Science;
using Evdarel.Data.PersistentData;
using Evdarel.PlatformUtils;
using Evdarel.UiSystem;
using Evdarel.UiSystem.BaseTypes;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Evdarel.UiImplementation.Windows.MainMenu
{
    public class SocialHubView : MonoBehaviour, IUpdateable
    {
        [Header("SCROLL")] [SerializeField] private ScrollRect _scrollRect;
        [SerializeField]
        private GameObject _scrollButtonAnimation;
        [SerializeField] private float _autoScrollTime;
        [SerializeField] private AnimationCurve _scrollEasing;
        [SerializeField] private CanvasGroup _scrollToTopButton;
        /// <summary>
        /// x and y are the alpha values matched to normalized positions 0 and 1 in OnScroll.
        /// </summary>
        [SerializeField] private Vector2 _scrollTopButtonVisibilityRange;

        [Header("FACTION SELECT")] 
        [SerializeField] private GameObject _selectFactionButton;
        [SerializeField] private GameObject _bombFactionHolder;
        [SerializeField] private GameObject _peaceFactionHolder;
        [SerializeField] private NewsletterMainMenu _newsletter;

        /// <summary>
        /// Measured in normalized vertical scroll units, the same units as
        /// verticalNormalizedPosition.
        /// </summary>
        [Header("SNAP")] [SerializeField] private float _snapRange;
        [SerializeField] private float _snapTime;
        [SerializeField] private RectTransform[] _snapTransforms;
        [SerializeField] private RectTransform _hubTransform;
        [SerializeField] private ScrollRectInteractionEvent _scrollRectEvents;
        [Header("LOGO")]
        [SerializeField]
        private Sprite _classicLogo;
        [SerializeField]
        private Image _logoImage;
        [SerializeField]
        private PreprocessorSymbols _symbolForClassic;

        private ICoroutineDispatcher                                           _coroutineDispatcher;
        private UiManager                                                      _uiManager;
        private IPersistentDataAccess<PersistentProgressionData>               _progressionDataAccess;
        private FactionDisplayData                                             _factionDisplayData;
        private ILoopManager                                                   _loopManager;
        /// <summary>
        /// Id of the one active scroll coroutine, shared by auto-scroll and snapping; each new run
        /// stops the previous id first.
        /// </summary>
        private long                                                           _routineId;
        /// <summary>
        /// True during ScrollToTop or ScrollToHub so that OnUpdate does not snap against the
        /// running animation; the completion callback clears it.
        /// </summary>
        private bool                                                           _isAutoScrolling;
        
        public int UpdatePriority => 0;

        [Inject]
        [UsedImplicitly]
        private void Construct(ICoroutineDispatcher coroutineDispatcher,
                               UiManager            uiManager,
                               IPersistentDataAccess<PersistentProgressionData> dataAccess,
                               FactionDisplayData factionDisplayData,
                               ILoopManager loopManager)

        {
            _coroutineDispatcher = coroutineDispatcher.AssertNotNull();
            _uiManager           = uiManager.AssertNotNull();
            _progressionDataAccess = dataAccess.AssertNotNull();
            _factionDisplayData = factionDisplayData.AssertNotNull();
            _loopManager = loopManager.AssertNotNull();
        }

        private void Start()
        {
            // Bitwise test: the classic logo is used when any flag in _symbolForClassic is among
            // the current preprocessor flags.
            if ((_symbolForClassic & Preprocessor.CurrentFlags) != 0)
            {
                _logoImage.sprite = _classicLogo;
            }
            
            var mainMenuWindow = _uiManager.GetWindow("MainMenu");
            mainMenuWindow.NotifyEnterTransitionFinished += OnMainMenuEnter;
            mainMenuWindow.NotifyExitTransitionFinished += OnMainMenuExit;
            _newsletter.NotifyMailSubmitted += RefreshFactionButton;
            _scrollRectEvents.NotifyDragStart += OnDragStart;
            _scrollRectEvents.NotifyDragEnd += OnDragEnd;
            // Initial sync, because the enter event may not fire before the view is first shown.
            RefreshFactionButton();
        }

        private void OnMainMenuExit(IUiController obj)
        {
            // Leaving the menu stops snapping and any running scroll coroutine.
            _loopManager.Unsubscribe(this);
            _coroutineDispatcher.Stop(_routineId);
        }

        private void RefreshFactionButton()
        {
            string faction = _progressionDataAccess.Read().Faction;

            // A missing or "NONE" faction shows the select button; "WAR" shows the bomb holder,
            // and any other value shows the peace holder.
            if (string.IsNullOrEmpty(faction) || faction == "NONE")
            {
                ShowSelectFactionButton();
                return; 
            }
            
            SetupFaction(faction == "WAR");
        }

        private void OnMainMenuEnter(IUiController obj)
        {
            RefreshFactionButton();
            ScrollToTop();
            // Snapping is turned on only while the main menu is entered.
            _loopManager.Subscribe(this);
        }

        private void SetupFaction(bool isWar)
        {
            _bombFactionHolder.SetActive(isWar);
            _peaceFactionHolder.SetActive(!isWar);
            _selectFactionButton.SetActive(false);
        }

        private void ShowSelectFactionButton()
        {
            _bombFactionHolder.SetActive(false);
            _peaceFactionHolder.SetActive(false);
            _selectFactionButton.SetActive(true);
        }

        [UsedImplicitly]
        public void ScrollToHub()
        {
            // The flag is set before the old routine is stopped and the new one started, so no
            // update frame sees a scroll without it.
            _isAutoScrolling = true;
            _coroutineDispatcher.Stop(_routineId);
            _routineId = _coroutineDispatcher.Run(_scrollRect.CenterOnChildRoutine(_hubTransform, _autoScrollTime, _scrollEasing), _ => { _isAutoScrolling = false; });
        }
        
        [UsedImplicitly]
        public void ScrollToTop()
        {
            _isAutoScrolling = true;
            _coroutineDispatcher.Stop(_routineId);
            _routineId = _coroutineDispatcher.Run(_scrollRect.ScrollToTopRoutine(_autoScrollTime, _scrollEasing), _ => { _isAutoScrolling = false; });
        }

        [UsedImplicitly]
        public void OnScroll(Vector2 scroll)
        {
            // In a Unity ScrollRect a vertical position of 1 is the top, so the animation plays
            // only within the top 5% of the range.
            _scrollButtonAnimation.SetActive(_scrollRect.verticalNormalizedPosition > 0.95f);
            // Remaps the 0..1 position onto the visibility range to fade the scroll-to-top button.
            _scrollToTopButton.alpha = _scrollRect.verticalNormalizedPosition.Map(0, 1, _scrollTopButtonVisibilityRange.x, _scrollTopButtonVisibilityRange.y);
        }

        /// <summary>
        /// Snapping resumes only after the user lets go.
        /// </summary>
        private void OnDragEnd()
        {
            _loopManager.Subscribe(this);
        }

        private void OnDragStart()
        {
            // A drag takes control: snapping pauses and any auto-scroll or snap animation stops.
            _loopManager.Unsubscribe(this);
            _coroutineDispatcher.Stop(_routineId);
        }

        private void OnDestroy()
        {
            var mainMenuWindow = _uiManager.GetWindow("MainMenu");
            
            if (mainMenuWindow != null)
            {
                mainMenuWindow.NotifyEnterTransitionFinished -= OnMainMenuEnter;
                mainMenuWindow.NotifyExitTransitionFinished -= OnMainMenuExit;
            }
            _newsletter.NotifyMailSubmitted -= RefreshFactionButton;
            _scrollRectEvents.NotifyDragEnd -= OnDragEnd;
            _scrollRectEvents.NotifyDragStart -= OnDragStart;
        }

        public void OnUpdate(float deltaTime)
        {
            if (_isAutoScrolling)
                return;
            
            float verticalPosition = _scrollRect.verticalNormalizedPosition;
            
            // Checks targets in array order, and the first one within _snapRange wins; for
            // example, with range 0.05 and position 0.52, a target at 0.50 differs by 0.02 and is
            // chosen.
            for (int i = 0; i < _snapTransforms.Length; i++)
            {
                float snapPosition = _scrollRect.VerticalPositionForCenterOn(_snapTransforms[i]);

                if (Mathf.Abs(verticalPosition - snapPosition) < _snapRange)
                {
                    _coroutineDispatcher.Stop(_routineId);
                    _routineId = _coroutineDispatcher.Run(_scrollRect.CenterOnChildRoutine(_snapTransforms[i], _snapTime, _scrollEasing), _ =>
                    {
                        // Snapping resumes once the centering animation finishes.
                        _loopManager.Subscribe(this);
                    });
                    // Unsubscribing stops the check from starting a new snap every frame during
                    // the animation.
                    _loopManager.Unsubscribe(this);
                    // Clears leftover inertia so the ScrollRect's own motion does not work against
                    // the snap animation.
                    _scrollRect.velocity = Vector2.zero;
                    return;
                }
            }
        }
    }
}
