/*
 * Plays the intro and moves to the configured next window when the player clicks, ends a touch, or
 * the layer 0 animation has run past its end. Input polling starts only after the window's enter
 * transition finishes. IntroPlayed stays false until the intro is left, and ShowWindowOnStart
 * reads it to decide whether to show the intro.
 */
using Ralvevik.BlindTime.Update.Listeners;
using Ralvevik.BlindTime.Update.Managers;
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.UiSystem.BaseTypes;
using Evdarel.UiSystem.Window;
using UnityEngine;
using Zenject;

namespace Evdarel.UiImplementation.Windows
{
    public class IntroWindow : WindowController, IUpdateable
    {
        public int UpdatePriority => 0;
        public bool IntroPlayed => _introPlayed;
        
        [SerializeField] private string _nextWindow;
        [SerializeField] private Animator _animator;

        private ILoopManager _loopManager;

        private bool _introPlayed;

        [Inject]
        private void Init(ILoopManager loopManager)
        {
            _loopManager = loopManager.AssertNotNull(nameof(Init));
            NotifyEnterTransitionFinished += OnEnter;
        }

        private void OnEnter(IUiController obj)
        {
            _loopManager.Subscribe(this);
        }

        public void OnUpdate(float deltaTime)
        {
            if (Input.GetMouseButtonUp(0) ||
                (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended) ||
                _animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 1f)
            {
                SkipToMainMenu();
            }
        }

        private void SkipToMainMenu()
        {
            // Unsubscribing first stops OnUpdate from calling this again on later frames.
            _loopManager.Unsubscribe(this);
            GoToWindow(_nextWindow);
            _introPlayed = true;
        }
    }
}
