/*
 * End screen that plays an animation with a text reveal on entry, which the player can skip with
 * one click. Each time the enter transition finishes, the back button is hidden, the animator
 * speed is reset and the reveal's Finished event is subscribed. When the reveal finishes the
 * handler is removed and the back button appears; hiding the window also removes the handler, so
 * repeated showings never stack handlers.
 */
using Evdarel.UiSystem.BaseTypes;
using Evdarel.UiSystem.Window;
using Evdarel.UITools;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using JetBrains.Annotations;
using Ralvevik.MVRP.Command;
using Evdarel.UiImplementation.Widgets;

namespace Evdarel.Game.Ending
{
    public sealed class TrueEndingWindow : WindowController, IPointerClickHandler
    {
        /// <summary>
        /// Animator speed used to jump to the end of the animation when the player clicks.
        /// </summary>
        private const float INSTANT_ANIMATION_SPEED = 1000f;

        [SerializeField]
        private Animator _animator;

        [SerializeField]
        private GameObject _backButton;

        [SerializeField]
        private TextReveal _text;

        public ICommand ExitCommand { get; set; }

        private bool _isForceFinished;

        public void GoToMainMenu()
        {
            // The window closes before the exit command runs.
            Close();
            ExitCommand.Execute();
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // Only the first click in each showing skips; later clicks do nothing until the next
            // showing clears the flag.
            if (!_isForceFinished)
            {
                _animator.speed = INSTANT_ANIMATION_SPEED;
                _text.ForceFinish();
                _isForceFinished = true;
            }
        }
        
        private void OnWindowShown(IUiController obj)
        {
            _backButton.SetActive(false);
            _animator.speed = 1;
            _isForceFinished = false;
            _text.Finished += OnTextRevealFinished;
        }

        private void OnTextRevealFinished()
        {
            _text.Finished -= OnTextRevealFinished;
            _backButton.SetActive(true);
        }

        protected override void OnHide()
        {
            base.OnHide();
            _text.Finished -= OnTextRevealFinished;
        }

        protected override void AwakeImpl()
        {
            base.AwakeImpl();
            this.NotifyEnterTransitionFinished += OnWindowShown;
        }

        protected override void OnDestroyImpl()
        {
            base.OnDestroyImpl();
            this.NotifyEnterTransitionFinished -= OnWindowShown;
        }
    }
}
