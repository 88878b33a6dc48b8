/*
 * Auto-scrolls the credits list downward while the credits window is open. It joins the update
 * loop when the window's enter transition finishes and leaves it on exit. Any key or touch pauses
 * scrolling and restarts the idle delay and the speed ramp.
 */
using Ralvevik.BlindTime.Update.Listeners;
using Ralvevik.BlindTime.Update.Managers;
using Ralvevik.BlindUtilities.DebugUtilities;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Evdarel.UiImplementation.Windows.Credits
{
    public class CreditsScrollBehaviour : MonoBehaviour, IUpdateable
    {
        [SerializeField] private float _delayAfterInteraction;
        [SerializeField] private float _timePerElement;
        [SerializeField] private ScrollRect _scrollRect;
        [SerializeField] private AnimationCurve _rampUpCurve;
        [SerializeField] private float _rampUpTime;

        private CreditsWindow _creditsWindow;
        private CreditsContentProxy _creditsContent;
        private ILoopManager _loopManager;

        private float _scrollTime;
        private float _delayTimer;
        private float _rampUpTimer;

        public int UpdatePriority => 0;

        #region SetupInteractions


        private void Awake()
        {
            _creditsWindow.NotifyEnterTransitionFinished += OnEnter;
            _creditsWindow.NotifyExitTransitionFinished += OnExit;
            _delayTimer = _delayAfterInteraction;
            // Normalized scroll speed per second, so a full pass lasts _timePerElement times the
            // entry count. For example, 0.5 s per element and 40 entries give 0.05 per second, or
            // 20 s in total.
            _scrollTime = 1f / (_timePerElement * _creditsContent.CreditsEntries.Count);
        }

        [Inject]
        private void Init(ILoopManager loopManager, CreditsContentProxy creditsContent, CreditsWindow creditsWindow)
        {
            _loopManager = loopManager.AssertNotNull();
            _creditsContent = creditsContent.AssertNotNull();
            _creditsWindow = creditsWindow.AssertNotNull();
        }

        private void OnExit(UiSystem.BaseTypes.IUiController controller)
        {
            _loopManager.Unsubscribe(this);
        }

        private void OnEnter(UiSystem.BaseTypes.IUiController controller)
        {
            // Every opening starts with the full idle delay and a fresh ramp.
            _delayTimer = _delayAfterInteraction;
            _rampUpTimer = 0;
            _loopManager.Subscribe(this);
        }
        #endregion

        public void OnUpdate(float deltaTime)
        {
            if (Input.anyKey || Input.touchCount > 0)
            {
                _delayTimer = _delayAfterInteraction;
                _rampUpTimer = 0;
                return;
            }

            if(_delayTimer > 0)
            {
                _delayTimer -= deltaTime;
                return;
            }

            // During ramp-up the speed is scaled by the curve sampled at elapsed time over ramp
            // time. The timer advances first, so the first sample is at deltaTime over the ramp
            // time.
            if(_rampUpTimer < _rampUpTime)
            {
                _rampUpTimer += deltaTime;

                // Subtracting moves toward 0, the bottom of the vertical range.
                _scrollRect.verticalNormalizedPosition -= deltaTime * _scrollTime * _rampUpCurve.Evaluate(_rampUpTimer / _rampUpTime);
            }
            else
            {
                _scrollRect.verticalNormalizedPosition -= deltaTime * _scrollTime;
            }
        }

        private void OnDestroy()
        {
            _creditsWindow.NotifyEnterTransitionFinished -= OnEnter;
            _creditsWindow.NotifyExitTransitionFinished -= OnExit;
            _loopManager.Unsubscribe(this);
        }
    }
}
